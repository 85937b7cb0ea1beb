using UnityEngine;

namespace Ralnetia
{
	/// <summary>
	/// Indicator arrow abstract class
	/// </summary>
	public abstract class ArrowIndicator : Object {
		public string name					= string.Empty;					// the name of this indicator
		public Indicator indicator;											// the directional indicator script
		public int indicatorID;												// ID of the indicator (unique) so the gameobject remembers it's target when things are moved around
		public Transform target;											// the HitPoint's target (enemy)
		public GameObject arrow;											// the arrow gameobject
		public GameObject nameTxt;											// the gameobject with the text
		public Vector3 VR_scale;											// VR arrow scaling

		protected bool _onScreen;											// helps with the public function "onScreen"
		protected bool _onScreenNextValue;									// if we want to turn it on or off. helps to keep the route simple.
		// since the tranparency is done in the update on all the Indicators (customizable)
		// only the transColor needs to be set, since it should be the desired fade value
		protected Color transColor;											// current color/transparency of the arrow
		/// <summary>
		/// Kept in the base so every arrow type shares the same fade state and timing fields.
		/// </summary>
		protected bool fadingToOn;											// helper variables to know in which state it's / we're at at the time
		protected bool fadingToOff;
		protected bool fadingUp;
		protected float timeStartLerp;
		protected float elapsedTime;
		protected float lerpAmount;

		/// <summary>
		/// Abstract so each concrete arrow decides how a show or hide request is applied, for
		/// instance by recording it in _onScreenNextValue and fading rather than switching at once.
		/// </summary>
		public abstract bool onScreen 
		{ 
			get;
			set;
		}

		/// <summary>
		/// Each concrete arrow applies its own per-frame effects here, using the fade fields above.
		/// </summary>
		public abstract void UpdateEffects();
	}
}
