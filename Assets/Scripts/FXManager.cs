/*
 * Singleton front for visual effects. It passes collision sparks, nitro pickup bursts and car
 * explosions to ObjectPooling instances and switches the speed-line particle system on and off.
 * Each entry point returns without effect when its pool or system is not assigned, and explosions
 * and speed lines are also skipped unless GlobalDefine.IsGoodPhone is true.
 */
using System;
using UnityEngine;

public class FXManager : Singleton<FXManager>
{
	public ObjectPooling stikeObjectPooling;
	public ObjectPooling carDestroyPooling;
	public ObjectPooling nosParticleBluePooling;
	public ObjectPooling nosParticleYellowPooling;
	public ParticleSystem particleSpeedLine;
	
	protected override void Awake()
	{
		base.Awake();
		if (particleSpeedLine != null)
		{
			// Speed lines start hidden until ShowSpeedLine(true) is called.
			GameHelper.SetActive(particleSpeedLine.gameObject, false);
		}
	}
	
	public void CollisionSpark(Collision collision, float carSpeed)
	{
		if (stikeObjectPooling == null)
		{
			return;
		}
		stikeObjectPooling.CollisionSpark(collision, carSpeed);
	}
	
	public void NOSGet(Vector3 nosPosition, string name)
	{
		if (Utils.isNull(name))
		{
			return;
		}
		// Only the names "NOSYellow" and "NOSBlue" pick a pool; any other name produces no effect.
		if (name.Equals("NOSYellow") && nosParticleYellowPooling != null)
		{
			nosParticleYellowPooling.CarExplosion(nosPosition);
		}
		else if (name.Equals("NOSBlue") && nosParticleBluePooling != null)
		{
			nosParticleBluePooling.CarExplosion(nosPosition);
		}
	}
	
	public GameObject CarExplosion(Vector3 carPos)
	{
		if (carDestroyPooling == null || !GlobalDefine.IsGoodPhone())
		{
			// Callers get null when the explosion is skipped and must handle it.
			return null;
		}
		return carDestroyPooling.CarExplosion(carPos);
	}
	
	public void ShowSpeedLine(bool visible)
	{
		if (particleSpeedLine == null || !GlobalDefine.IsGoodPhone())
		{
			return;
		}
		GameHelper.SetActive(particleSpeedLine.gameObject, visible);
		if (visible)
		{
			// Showing the speed lines restarts the system from time 0.
			particleSpeedLine.time = 0f;
			particleSpeedLine.Play();
		}
		else
		{
			// Clear removes particles already emitted, so none linger after the lines are hidden.
			particleSpeedLine.Clear();
			particleSpeedLine.Stop();
		}
	}
}
