/*
 * Plays a tk2d animation once from its start, with optional sounds. At the end it either destroys
 * the object or fades the last frame to transparent, then returns the object to its pool or
 * destroys it. It works with both tk2dAnimatedSprite and tk2dSpriteAnimator; whichever is present
 * gets a completion callback. Pooled instances are set up through PoolGet, unpooled ones from
 * Start.
 */
using UnityEngine;

public class OneShotAnim : MonoBehaviour {

	public bool fadeLastFrame;
	public float fadeLastFrameSeconds;
	public AudioClip[] playAllThese;
	private bool fading;
	private float currentFadeTime;
	private tk2dAnimatedSprite myAnimSprite;
	private tk2dSpriteAnimator mySpriteAnimator;
	public GameObjectPool myPool;
	
	/// <summary>
	/// Without fading, the object is destroyed even when pooled; with fading, Update later decides
	/// between pool return and Destroy.
	/// </summary>
	void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		if (!fadeLastFrame){
			Object.DestroyObject (gameObject);
		} else{
			fading = true;
			currentFadeTime = fadeLastFrameSeconds; 
		}
	}
	
	void AnimationCompleteDelegateB(tk2dSpriteAnimator spriteAnim, tk2dSpriteAnimationClip clipId)
	{
		if (!fadeLastFrame){
			Object.DestroyObject (gameObject);
		} else{
			fading = true;
			currentFadeTime = fadeLastFrameSeconds; 
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// this is for the unpooled case
		if(myPool == null)
		{
			PoolGet (null);
		}
	}
	
	/// <summary>
	/// Resets for reuse: reattaches the callbacks, restores alpha to 1 after any earlier fade,
	/// restarts playback and plays every clip in playAllThese.
	/// </summary>
	void PoolGet(GameObjectPool owningPool)
	{
		myPool = owningPool;
		
		// resurrect self..
		fading = false;
		
		myAnimSprite = this.gameObject.GetComponent<tk2dAnimatedSprite>();
		if(myAnimSprite)
		{
			myAnimSprite.animationCompleteDelegate = AnimationCompleteDelegate;
		}
		
		mySpriteAnimator = this.gameObject.GetComponent<tk2dSpriteAnimator>();
		if(mySpriteAnimator)
		{
			mySpriteAnimator.AnimationCompleted = AnimationCompleteDelegateB;
		}
		
		if(myAnimSprite)
		{
			Color myColor = myAnimSprite.color;
			myColor.a = 1.0f;
			myAnimSprite.color = myColor;
		}
		
		if(mySpriteAnimator)
		{
			Color myColor = mySpriteAnimator.Sprite.color;
			myColor.a = 1.0f;
			mySpriteAnimator.Sprite.color = myColor;
		}
		
		if(myAnimSprite)
		{
			myAnimSprite.PlayFromFrame(0);
		}
		
		if(mySpriteAnimator)
		{
			mySpriteAnimator.PlayFrom(0.0f);
		}
		
		
		if(playAllThese != null && playAllThese.Length > 0)
		{
			for(int i = 0; i < playAllThese.Length; i++)
			{	
				SoundManager.PlayOneShot (playAllThese[i], 1.0f, 1.0f, null, null, 0.12f);	
			}
		}
	}
	
	/// <summary>
	/// Received through an obstacle's death broadcast, so pooled anims return to the pool before
	/// their parent is destroyed; unpooled ones ignore it.
	/// </summary>
	void PutOneShotAnims()
	{
		if(myPool)
		{
			myPool.Put(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(fading)
		{
			currentFadeTime -= Time.deltaTime;
			if(currentFadeTime <= 0.0f)
			{
				if(myPool)
				{
					myPool.Put(this.gameObject);
				}
				else
				{
					Object.DestroyObject (gameObject);
				}
			}
			else
			{
				if(myAnimSprite)
				{
					Color myColor = myAnimSprite.color;
					// Alpha falls linearly, e.g. with fadeLastFrameSeconds 0.5 and 0.25 left,
					// alpha is 0.5.
					myColor.a = currentFadeTime / fadeLastFrameSeconds;
					myAnimSprite.color = myColor;
				}
				
				if(mySpriteAnimator)
				{
					Color myColor = mySpriteAnimator.Sprite.color;
					myColor.a = currentFadeTime / fadeLastFrameSeconds;
					mySpriteAnimator.Sprite.color = myColor;
				}
			}
		}
	}
}
