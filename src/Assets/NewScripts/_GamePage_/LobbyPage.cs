/*
 * Drives the stage lobby page. Enabling it unpauses the game, refits the car's parts and
 * re-enables the back, option and shop buttons. It then fades the backdrop out while turning on
 * the road, car and map objects, and refreshes the key label and the stage map. The CPage fade
 * overrides cover the page and hand it to MainMenu.EndPage, and OnDisable switches the stage
 * objects off again.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class LobbyPage : CPage
{

    public GameObject _StageCamera;
    public GameObject _StageRoadObj;
    public GameObject _StagePlayerCarObj;
    public GameObject _StageMapObj;

    public GameObject _PrevBtn;
    public GameObject _OptionBtn;
    public UIPanel _ShopBtn;

    public StageMap _mStageMap;

    public UILabel _LoadingTipTxt;

    public GameObject _Text_s;
    public UILabel _KeyText;
    public UILabel _LoadingTxt;

    public SplineWalker _StageCar;

    void OnEnable()
    {
        MonoSingleton<GameInfoManager>.instance._IsPause = false;

        _StageCar.SetCostomParts();

        //버튼 초기화후.
        ResetBtnAlpha();

        // StartPageEvent runs up to its first yield before Init is called, so the stage objects
        // are active when the map is set.
        StartCoroutine(StartPageEvent());

        Init();
    }


    //로비 배경화면 초기화
    void Init()
    {
        //User 보유 키값 갱신.
        _KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();

        // Rebuilds the stage map each time the page is enabled or refreshed.
        _mStageMap.SetStageMap();
        //다국어 설정.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LoadingTxt, 12);
    }

    void OnDisable()
    {
        // The null checks let OnDisable run when a reference is unassigned or its object has been
        // destroyed.
        if(_StageRoadObj != null)
        {
            _StageRoadObj.SetActive(false);
        }
        if(_StagePlayerCarObj != null)
        {
            _StagePlayerCarObj.SetActive(false);
        }
        if (_StageMapObj != null)
        {
            _StageMapObj.SetActive(false);
        }
    }

    //모든 버튼 활성화
    public void ResetBtnAlpha()
    {
        _PrevBtn.GetComponent<UISprite>().alpha = 1;
        _OptionBtn.GetComponent<UISprite>().alpha = 1;
        _ShopBtn.alpha = 1;


        _PrevBtn.GetComponent<BoxCollider>().enabled = true;
        _OptionBtn.GetComponent<BoxCollider>().enabled = true;
        // Reaches the shop button's collider through the child path Back/Button. Transform.Find
        // returns null if that path changes, and the following access then throws.
        _ShopBtn.transform.Find("Back").transform.Find("Button").GetComponent<BoxCollider>().enabled = true;
    }

    

    protected override IEnumerator StartPageEvent()
    {
        _BackGround.alpha = 1;

        // The scene objects are switched on at once, while the camera waits until alpha drops to
        // 0.95.
        _StageCamera.SetActive(false);
        _StageRoadObj.SetActive(true);
        _StagePlayerCarObj.SetActive(true);
        _StageMapObj.SetActive(true);


        while (true)
        {
            _BackGround.alpha -= Time.smoothDeltaTime * 1.5f;

            if (_BackGround.alpha <= 0)
                break;

            if (_BackGround.alpha <= 0.95f)
            {
                _StageCamera.SetActive(true);
            }

            yield return null;
        }
    }
    protected override IEnumerator EndPageEvent()
    {
        _BackGround.alpha = 0;

        while (true)
        {

            _BackGround.alpha += Time.smoothDeltaTime * 2f;

            if (_BackGround.alpha >= 1)
            {
                // On the direct-close path, the stage objects are hidden here before EndPage, as
                // well as in OnDisable.
                _StageRoadObj.SetActive(false);
                _StagePlayerCarObj.SetActive(false);
                _StageMapObj.SetActive(false);
                MonoSingleton<MainMenu>.instance.EndPage(this.gameObject);
                break;
            }

            yield return null;
        }
    }    
    protected override IEnumerator EndPageEvent(GameObject obj)
    {
        _BackGround.alpha = 0;

        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 4;

            if (_BackGround.alpha >= 1)
            {
                MonoSingleton<MainMenu>.instance.EndPage(this.gameObject);
                obj.SetActive(true);
                break;
            }

            // The next page, obj, is activated from alpha 0.7 and activated again after EndPage.
            // The second call has no effect because obj is already active.
            if (_BackGround.alpha >= 0.7f && obj.activeSelf == false)
            {
                obj.SetActive(true);
            }

            yield return null;
        }
    }

    //Loading 팁 알려주기
    public void SetLoadingTipText()
    {
        // The upper bound is exclusive, so tip keys come from 600 to 628.
        int ran = Random.Range(600, 629);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LoadingTipTxt, ran);
    }



    //현재 로비 페이지를 초기화해줌.
    void RefreshPage()
    {
        Init();
    }

    //한 페이지 뒤로가기
    public void OnBackPage()
    {
        MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();
    }

    //유저 키 정보갱신.
    void ResetUserkeyInfo()
    {
        _KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
    }


}
