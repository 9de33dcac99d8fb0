/*
 * Shows a shrinking circle while Custom Fitting is prepared, then hands out the charges.
 * DefineParameters must run first, because it records the circle's starting width that Update
 * shrinks from and the Seamstress that receives the charges.
 */
using UnityEngine;

public class CustomFittingEffect : MonoBehaviour
{
	public Transform circleIndicator;

	public SoundEffectsManager soundEffectsManager;

	private float initialScale;

	private float elapsedTime;

	private float preparationDuration;

	private int chargesAmount;

	private Seamstress weaver;

	public void DefineParameters(Seamstress _weaver, float _preparationDuration, int _chargesAmount)
	{
		weaver = _weaver;
		preparationDuration = _preparationDuration;
		initialScale = circleIndicator.localScale.x;
		elapsedTime = 0f;
		chargesAmount = _chargesAmount;
		soundEffectsManager.PlayStoppableSound("event:/SFX/Player/Sewvia/Custom_Fitting_Start");
	}

	private void Update()
	{
		elapsedTime += Time.deltaTime;
		// Lerp clamps at zero, so the circle vanishes exactly at preparationDuration, and the
		// charges are granted on the first frame after that.
		float indicatorScale = Mathf.Lerp(initialScale, 0f, elapsedTime / preparationDuration);
		circleIndicator.localScale = new Vector3(indicatorScale, indicatorScale, circleIndicator.localScale.z);
		if (elapsedTime > preparationDuration)
		{
			circleIndicator.localScale = new Vector3(0f, 0f, 1f);
			soundEffectsManager.StopSound();
			soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/Custom_Fitting_End");
			weaver.ActivateCustomFitting(chargesAmount);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
