using UnityEngine;

/// <summary>
/// The thorn fades out; when it is gone it falls on the metal plate and the patient shakes it off.
/// </summary>
public class ToolActionTweezer : ToolActionSimpleAlpha
{
	public override void CompleteAction (GameObject obj)
	{
		base.CompleteAction(obj);

		AudioManager.Instance.PlayThornFallMetalSound();
		GameManager.Instance.SpineCharacter.PlayTweezerAfterShaking();
	}
}
