/*
 * Drives a Spine character's reactions on track 0 of its SkeletonAnimation, with a matching sound
 * through AudioManager for GameManager.SelectedCharacter. Most reactions set a one-shot animation
 * and queue the current breathing loop behind it, so the character falls back to idle. The
 * start/freeze methods instead hold a loop until their matching end method runs. lastBreathingAnim
 * records whether that idle loop is the sad one or the smile one.
 */
using UnityEngine;
using Spine;

public class CharacterAnimationManager : MonoBehaviour 
{
    public SkeletonAnimation Skeleton;
    public SkeletonDataAsset[] NormalSkeleton;
    public SkeletonDataAsset[] TelescopeSkeleton;
    /// <summary>
    /// Set by StopAnimations. Only the blink and double-touch reactions check it; the other Play
    /// methods still run afterwards.
    /// </summary>
    private bool stop;

	private bool isLanternOff = true;
	private string lastBreathingAnim = string.Empty;
	
	void Start() 
	{
        if (Skeleton == null) 
        {
			Skeleton = GetComponent<SkeletonAnimation>();
        } 
    }

    public void StopAnimations()
    {
		stop = true;
        Skeleton.state.SetAnimation(0, "Start", false);
    }

	public void ChangeSkeletonData(bool isNormalSkeleton)
    {
        // Dog and Cat use slot 0 of each array, and every other character uses slot 1. Only the
        // asset is assigned here; PlayInitialAnimation's Initialize call builds the skeleton from
        // whichever asset is set.
        if (!isNormalSkeleton)
        {
			Skeleton.skeletonDataAsset = GameManager.SelectedCharacter == "Dog" || GameManager.SelectedCharacter == "Cat"? 
				TelescopeSkeleton[0]: TelescopeSkeleton[1];
        }
        else
        {
			Skeleton.skeletonDataAsset = GameManager.SelectedCharacter == "Dog" || GameManager.SelectedCharacter == "Cat"? 
				NormalSkeleton[0]: NormalSkeleton[1];
        }
    }

	public void ChangeSkin(string skinName, string animation)
	{
		Skeleton.initialSkinName = skinName;	
		Skeleton._animationName = animation;	
		// Both fields are set before Clear and Update, so those calls see the new skin and
		// starting animation.
		Skeleton.Clear ();
		Skeleton.Update ();
    }

    public void ChangeSkin(string skinName)
    {
        Skeleton.initialSkinName = skinName;
        Skeleton.Clear();
        Skeleton.Update();
    }

    public void PlayInitialAnimation()
    {
        // Initialize runs first so the state used below belongs to the current data asset. The
        // cough sound accompanies the Start animation that leads into the sad loop.
        Skeleton.Initialize();
        Skeleton.state.SetAnimation(0, "Start", false);
		// Resetting to the sad loop means every later reaction returns to sad until
		// PlayBreathingSmile is called.
		lastBreathingAnim = "Breathing_sad_loop";
		Skeleton.state.AddAnimation(0, "Breathing_sad_loop", true, 0f);
        AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_CAUGH);
    }
    
	public void PlayBreathingSad()
    {
		lastBreathingAnim = "Breathing_sad_loop";
		Skeleton.state.SetAnimation(0, lastBreathingAnim, true);
    }
    
	public void PlayBreathingSmile()
    {
		lastBreathingAnim = "Breathing_smile_loop";
		Skeleton.state.SetAnimation(0, lastBreathingAnim, true);
	}
    
	public void PlayBlinkOnTouch()
	{
		if(stop)
			return;
		
		Skeleton.state.SetAnimation(0, "Blinck_on touch", false);
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_BLINK);
    }
    
	public void PlayDoubleTouchFace()
    {
		if(stop)
			return;
		
		// A first tap only starts a 0.5 s timer. A second tap while it is pending cancels it and
		// plays the double-touch animation. Taps 0.3 s apart react; taps 0.6 s apart do not, and a
		// lone tap shows nothing.
		if (!IsInvoking("checkDoubleClick"))
		{
			Invoke("checkDoubleClick", 0.5f);
		} 
		else
		{
			CancelInvoke("checkDoubleClick");
			Skeleton.state.SetAnimation(0, "double touch over the face", false);
			Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
		}
		
	}
	
	/// <summary>
	/// Empty: it only gives Invoke and IsInvoking a named timer to track, so renaming it means
	/// changing both strings above.
	/// </summary>
	private void checkDoubleClick()
	{
	}
	
	public void PlayLaugh()
	{
		Skeleton.state.SetAnimation(0, "laugh", false);		
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_LAUGH);
	}
	
	public void PlaySmile()
	{
		Skeleton.state.SetAnimation(0, "smile_cream", false);		
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
		// The smile reaction reuses the laugh sound.
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_LAUGH);
	}
    
	public void PlayPainStartLoop()
    {
		Skeleton.state.SetAnimation(0, "pain_start", false);
		// pain_loop keeps playing until PlayPainEnd. The spray and syringe pairs below follow the
		// same start/end pattern.
		Skeleton.state.AddAnimation(0, "pain_loop", true, 0f);
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_ANGRY);
    }
    
	public void PlayPainEnd()
    {
		Skeleton.state.SetAnimation(0, "pain_end", false);
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
    }
    
	public void PlaySprayStartFreeze()
    {
		Skeleton.state.SetAnimation(0, "spray_start", false);
		Skeleton.state.AddAnimation(0, "spray_freeze", true, 0f);
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_SCREAM);
    }
    
    public void PlaySprayEnd()
    {
		Skeleton.state.SetAnimation(0, "spray_end", false);
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
    }
    
	public void PlaySyringeStartFreeze()
    {
		Skeleton.state.SetAnimation(0, "syringe_start", false);
		Skeleton.state.AddAnimation(0, "syringe_freeze", true, 0f);
		AudioManager.Instance.PlayCharacterSound(GameManager.SelectedCharacter, AudioManager.SOUND_CRY);
    }
    
    public void PlaySyringeEnd()
    {
		Skeleton.state.SetAnimation(0, "syringe_end", false);
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
    }
    
    public void PlayTweezerAfterShaking()
    {
		Skeleton.state.SetAnimation(0, "tweezers_after shaking", false);
		Skeleton.state.AddAnimation(0, lastBreathingAnim, true, 0f);
    }
	
    private TrackEntry GetCurrentAnim()
    {
		return Skeleton.state.GetCurrent(0);
	}
}
