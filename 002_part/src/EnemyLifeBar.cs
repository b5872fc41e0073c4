/*
 * Shows a health bar near an enemy for a short time after it is hit; SetTarget records the target
 * and time, sizes the bar and shows it, and Update keeps it beside the target and hides it after
 * showDuration seconds.
 */
using UnityEngine;

public class EnemyLifeBar : MonoBehaviour
{
	private Transform target;
	private float startTime;
	public float showDuration = 2f;
	public float defaultBarWidth = 50f;
	public GUITexture lifeBar;
	public GUITexture backgroundBar;
	
	public void Start()
	{
		ToggleShow(false);
	}
	
	public void Update()
	{
		if (target)
		{
			var lifeBarPos = Camera.main.WorldToViewportPoint(target.position);
			// Viewport units, so the bar sits 0.2 screen heights below and 0.1 screen widths right
			// of the target.
			lifeBarPos.y -= .2f;
			lifeBarPos.x += .1f;
			transform.position = lifeBarPos;
		}
		
		if (gameObject.guiTexture.enabled && startTime + showDuration < Time.time)
		{
			ToggleShow(false);
		}
	}
	
	public void SetTarget(Transform newTarget, float enemyEnergyPercentage)
	{
		target = newTarget;
		startTime = Time.time;
		
		// Width scales with the health fraction: 0.4 with defaultBarWidth 50 gives a 20-pixel bar.
		float barWidth = enemyEnergyPercentage * defaultBarWidth;
		Rect newPixelInset = gameObject.guiTexture.pixelInset;
		newPixelInset.width = barWidth;
		gameObject.guiTexture.pixelInset = newPixelInset;
		
		ToggleShow(true);
	}
	
	public void ToggleShow(bool show)
	{
		lifeBar.enabled = show;
		backgroundBar.enabled = show;
	}
}
