/*
 * Turns touch swipes and two keys into the player's booster and slow skills. Update tracks the
 * first touch from press to release and passes it to Swipe, which ignores it in several game
 * states and then picks a skill by direction. Downward swipes trigger the slow skill, and upward
 * or level ones the booster; each needs the skill unlocked by Init and a swipe longer than 300
 * pixels. Each skill also needs its GameManager gauge at 3.0 or more. Init must be called to read
 * the unlocked levels, and Start caches GameManager.
 */
using UnityEngine;

public class SwipeMotions : MonoBehaviour 
{
	public AI_Player				_player;

	public const string 			RIGHT = "Right";
	public const string 			DOWN = "Down";
	public const string 			LEFT = "Left";
	public const string 			UP = "Up";
	
	private Vector2 				touchStartPos;
	private bool 					touchStarted;
	/// <summary>
	/// Both thresholds are straight-line distances in screen pixels, so a diagonal swipe counts in
	/// full.
	/// </summary>
	private float 					minSwipeDistancePixels = 300f;
    private float                   minSwipeDistancePixelsForBreak = 300f;
	
    /// <summary>
    /// Set by Init from UserDataManager: a level of 0 locks the matching swipe, and until Init runs
    /// both are false.
    /// </summary>
    private bool                    _IsBoosterOn;
    private bool                    _IsSlowOn;

	private GameManager             _gameManagerInstance;

	void Start()
	{
		 _gameManagerInstance = MonoSingleton<GameManager>.instance;

	}


    public void Init()
    {
        if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel == 0)
            _IsBoosterOn = false;

        else
            _IsBoosterOn = true;

        if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel == 0)
            _IsSlowOn = false;
        else
            _IsSlowOn = true;
    }



	void Update() 
	{


        // The Insert and Home keys call the skills directly, skipping the state checks in Swipe.
        if (Input.GetKeyUp( KeyCode.Insert))
        {
            OnBoosterSkill();
        }

        if(Input.GetKeyUp(KeyCode.Home))
        {
            OnSlowSkill();
        }

		// During fever touches are not read at all, so a touch begun earlier keeps touchStarted
		// until a later end or cancel.
		if( !_gameManagerInstance._IsFever )
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				switch (touch.phase)
				{
				case TouchPhase.Began:
					touchStarted = true;
					touchStartPos = touch.position;				
					break;
						
				case TouchPhase.Ended:
					if (touchStarted)
					{
						Swipe(touch);
						touchStarted = false;
					}																
					break;
						
				case TouchPhase.Canceled:
					touchStarted = false;
					break;
				}
			}
		}

	}

    public void OnSlowSkill()
    {
        if (this._gameManagerInstance._CurBreakVal >= 3.0f)
        {
            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_SKILL_SLOW);
            _gameManagerInstance.IsSlowly = true;
        }
    }
    public void OnBoosterSkill()
    {
        if (this._gameManagerInstance._CurInvincibility >= 3.0f)
        {
            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_SKILL_BOOSTER);
            // Starts the volume-faded loop, which SoundManager's Update raises while
            // _IsInvincibility is true.
            MonoSingleton<SoundManager>.instance.PlayEFMForVolme(UEFFCLIP.EFF_SKILL_BOOSTER_2);
            _gameManagerInstance._IsInvincibility = true;
        }
    }

	void Swipe( Touch touch )
	{
        if( this._gameManagerInstance._IsInvincibility || this._gameManagerInstance.IsSlowly)
            return;
        
        if (GameInfoManager.instance._IsPause || this._gameManagerInstance._IsFever == true )
				return;
        
        if (this._gameManagerInstance._IsFeverSkill)
				return;

        if (this._gameManagerInstance._PlayerAI.GetCurState() == AI_Base.AISTATE.ACCIDENT)
            return;
        if (this._gameManagerInstance._PlayerAI.GetCurState() == AI_Base.AISTATE.SLIP)
            return;
        if (_gameManagerInstance._PlayerAI._IsDie)
            return;

        if (this._gameManagerInstance._IsClearDirection)
            return;

		Vector2 curTouchPos = touch.position;
		float gap = curTouchPos.y - touchStartPos.y;
        float swipeDistance = Vector2.Distance(curTouchPos, touchStartPos);

        // Touch y grows upward, so a negative gap is a downward swipe. For example, from (100,
        // 800) to (150, 400) gives a gap of -400 and a distance of about 403, enough for the slow
        // skill. A gap of exactly 0 counts as upward.
        if (gap < 0)
        {
            if(!_IsSlowOn)
                return;

            if (swipeDistance > minSwipeDistancePixelsForBreak)
            {
                OnSlowSkill();
            }
        }
        else
        {
            if(!_IsBoosterOn)
                return;
            if (swipeDistance > minSwipeDistancePixels)
            {
                OnBoosterSkill();
            }
        }

    }
}
