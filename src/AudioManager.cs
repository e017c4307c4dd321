/*
 * Central sound player: every clip goes through PlayOneShot on the AudioSource attached to this
 * object, so sounds overlap instead of cutting each other off. Other scripts reach it through the
 * static Instance. They pick a character clip with a character name plus a SOUND_ constant, or a
 * fixed tool clip through that tool's method.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	private static AudioManager instance = null;
	public static AudioManager Instance
	{
		get {return instance;}
	}
	
	/// <summary>
	/// Indices into each character clip array. Each array set in the inspector needs at least six
	/// clips in this order, so that index 5 exists.
	/// </summary>
	public const int SOUND_ANGRY 	= 0;
	public const int SOUND_BLINK 	= 1;
	public const int SOUND_CAUGH	= 2;
	public const int SOUND_CRY 		= 3;
	public const int SOUND_LAUGH	= 4;
	public const int SOUND_SCREAM 	= 5;

    public AudioClip[] BoySounds;
    public AudioClip[] GirlSounds;
    public AudioClip[] ClownSounds;
    public AudioClip[] PigSounds;

    public AudioClip ToolCutterNail;
	public AudioClip ToolSelectedSound;
    public AudioClip ToolLazerSound;
    public AudioClip ToolMedicalPomadeSound;
    public AudioClip ThornFallMetalSound;
    public AudioClip TamponSound;
    public AudioClip ToolSprayMedicine;
    public AudioClip ToolSprayWater;
    public AudioClip ToolWacumWater;

	private AudioSource audioSourceRef;
	void Awake()
    {
		// Only the first AudioManager to wake becomes Instance. Later ones still set up their own
		// source but can't be reached through Instance.
		if (instance == null)
		{
			instance = this;
		}
		
		// audio is the legacy shortcut to the AudioSource component on this same object.
		audioSourceRef = audio;
    }
    
    public void PlayCharacterSound(string character, int sound)
    {
        // Dog uses BoySounds, Cat uses GirlSounds, Koala uses ClownSounds and Panda uses
        // PigSounds. Any other name plays nothing, and an index past the array's end throws.
        switch (character)
        {
	    	case "Dog":
	        	audioSourceRef.PlayOneShot(BoySounds[sound]);
	        	break;
	    	case "Cat":
	        	audioSourceRef.PlayOneShot(GirlSounds[sound]);
	        	break;
	    	case "Koala":
	        	audioSourceRef.PlayOneShot(ClownSounds[sound]);
	        	break;
	    	case "Panda":
	        	audioSourceRef.PlayOneShot(PigSounds[sound]);
	    		break;
        }
    }

    public void PlayCutterNailSound()
    {
		audioSourceRef.PlayOneShot(ToolCutterNail);
    }

    public void PlaySelectToolSound()
    {
		audioSourceRef.PlayOneShot(ToolSelectedSound);   
    }

    public void PlayLazerSound()
    {
		audioSourceRef.PlayOneShot(ToolLazerSound); 
    }

    public void PlayMedicalPomadeSound()
    {
		audioSourceRef.PlayOneShot(ToolMedicalPomadeSound);   
    }

    public void PlayThornFallMetalSound()
    {
		audioSourceRef.PlayOneShot(ThornFallMetalSound);
    }

    public void PlayTamponSound()
    {
		audioSourceRef.PlayOneShot(TamponSound); 
    }

    public void PlayToolSprayMedicine()
    {
		audioSourceRef.PlayOneShot(ToolSprayMedicine);   
    }

    public void PlayToolSprayWater()
    {
		audioSourceRef.PlayOneShot(ToolSprayWater);  
    }

    public void PlayToolWacumWater()
    {
		audioSourceRef.PlayOneShot(ToolWacumWater);
    }
}
