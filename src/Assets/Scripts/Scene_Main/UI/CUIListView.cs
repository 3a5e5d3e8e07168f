using UnityEngine;

// 줄 프리팹으로 줄을 만들어 쓰는 리스트뷰. 줄 수는 OnGetItemCount, 줄 내용은 OnUpdateItem 이 정하고
// 한번 만든 줄은 다음 Refresh 때 다시 씀.
public class CUIListView : MonoBehaviour
{
    public delegate int GetItemCount();
    public delegate void UpdateItem(int index, GameObject item);

    public GetItemCount OnGetItemCount;
    public UpdateItem OnUpdateItem;

    public GameObject _ItemPrefab;   // 줄 원본 (cUIScrollListBase 가 붙어 있음)
    public float _ItemHeight = 80f;  // 줄 간격

    private UIListItem _Head;        // 만든 줄들

    public void Init()
    {
        _ItemPrefab.SetActive(false);
    }

    public void Refresh()
    {
        int count = OnGetItemCount();
        UIListItem prev = null;
        UIListItem item = _Head;

        for (int i = 0; i < count; i++)
        {
            if (item == null)
            {
                item = new UIListItem();
                item.Target = Instantiate(_ItemPrefab, transform);
                item.Prev = prev;
                if (prev == null) { _Head = item; }
                else { prev.Next = item; }
            }

            item.Target.SetActive(true);
            item.Target.transform.localPosition = new Vector3(0f, -i * _ItemHeight, 0f);
            item.SetIndex(i);
            OnUpdateItem(i, item.Target);

            prev = item;
            item = (UIListItem)item.Next;
        }

        // 남는 줄은 숨김
        for (; item != null; item = (UIListItem)item.Next)
        {
            item.Target.SetActive(false);
        }
    }

    // index 번째 줄이 맨 위에 오도록 스크롤
    public void SetFocus(int index)
    {
        Vector3 pos = transform.localPosition;
        pos.y = Mathf.Max(index, 0) * _ItemHeight;
        transform.localPosition = pos;
    }
}
