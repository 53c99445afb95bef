/*
 * Serializable tuning values for the tile drop animation: meeple abduction and road creation
 * timing, long and short drop heights and times, hover, shake and corner tower settings, plus the
 * curves that shape them. The drop particle effect is created from its prefab on first read and
 * the same instance is returned after that.
 */
using System;
using UnityEngine;

[Serializable]
public class TileDropAnimParam
{
	public float			_MeepleAbductionTime		= 0.5f;
	public float			_RoadCreationTime			= 1.0f;
	public float			_RoadCreationEndAlpha		= 0.65f;
	
	public float			_LongDropHeight				= 2.0f;
	public float			_ShortDropHeight			= 0.5f;
	
	public float			_LongDropTime				= 0.35f;
	public float			_ShortDropTime				= 0.20f;
	
	public float			_HoverHeight				= 0.2f;
	public float			_HoverRotateAngle			= 2.0f;
	public float			_HoverLoopTime				= 1.0f;
	
	public float			_ShakeTime					= 0.2f;
	public float			_ShakeRadius				= 0.025f;
	public int				_FrameBetweenShake			= 2;
	
	public float			_CornerTowerScale			= 1.1f;
	public float			_CornerTowerHeight			= 0.08f;
	
	[SerializeField]	private ParticleSystem		_TileDropFXPrefab;
						private ParticleSystem		_TileDropFXRef;
			public	ParticleSystem	_TileDropFX
						{
							get
							{
								// Unity's null check also treats a destroyed instance as null, so
								// a new copy is made from the prefab; with no prefab set, the
								// getter returns null.
								if (_TileDropFXRef == null
								&&	_TileDropFXPrefab != null)
								{
									_TileDropFXRef = MonoBehaviour.Instantiate(_TileDropFXPrefab);
								}
								return _TileDropFXRef;
							}
						}
			
			
	public AnimationCurve	_TileDropCurve;
	public AnimationCurve	_MeepleAlienAbductionCurve;
	public AnimationCurve	_HoverCurve;
	
	public const string		CITY_BUILD_ANIMATION_NAME	= "a_cityrise";
}
