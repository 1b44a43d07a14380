/*
 * Shows accumulated score progress as a slider with a marker strip and seven vehicle graphics that
 * unlock at thresholds of 1/7 to 7/7. The summary screen first sets the starting value and the
 * unlocked count. It then asks for an animated move to the new value, which begins after a
 * one-second delay.
 */
using UnityEngine;

public class PimpScoreProgress : MonoBehaviour
{
	private enum States
	{
		READY,
		ANIMATION_BEGIN,
		ANIMATION_UPDATE,
	}
	
	States _state;
	
	public UISlider slider;
	public UISprite strip;
	
	public Transform[] vehicleGraphics;
	public float[] vehicleValues;
	
	float _valueFrom;
	float _valueTo;
	float _delay;
	int _vehicleIndex;
	
	bool _isInitialized;
	float _animationLerpProgress;
	Vector3 _stripPosition = new Vector3(0, -0.5f, 0);
	
	void Initialize()
	{
		if(_isInitialized)
			return;
		// Replaces any inspector values with seven evenly spaced thresholds: 1/7, 2/7 ... 7/7.
		// vehicleGraphics needs at least seven entries; only the first seven unlock.
		vehicleValues = new float[7];
		for(int i = 0; i < 7; i++)
		{
			vehicleValues[i] = (i + 1) * (1.0f / 7.0f);
			GetVehicleGraphic(i).transform.localScale = Vector3.one*0.8f;
		}
		_isInitialized = true;
	}
	
	public void SetUnlockedVehicles(int pVehicles)
	{
		Initialize();
		// The unlock count is also the index of the next vehicle to unlock.
		_vehicleIndex = pVehicles;
		
		for(int i = 0; i < pVehicles;i++)
		{
			var graphic = GetVehicleGraphic(i);
			foreach(HelloSequence seq in graphic.GetComponentsInChildren<HelloSequence>(true))
			{
				// For vehicles already unlocked, only children named Sequence are jumped to their
				// end state, so they show as unlocked without playing again.
				if(seq.name != "Sequence")
					continue;
				seq.SampleEndRecursively();
			}
		}
	}
	
	public void SetSliderValue(float pPercent)
	{
		slider.sliderValue = pPercent;
		_state = States.READY;
		UpdateStrip();
		
	}
	
	void UpdateStrip()
	{
		// The strip is moved far off to the side near either end. Otherwise it lands on a half
		// pixel: a value of 0.3 gives round(402.7) + 0.5 = 403.5.
		if(slider.sliderValue < 0.01f || slider.sliderValue > 0.99)
		{
			_stripPosition.x = 30000;
		}
		else
		{
			_stripPosition.x = Mathf.Round(slider.sliderValue * 1344 - 0.5f) + 0.5f;
		}
		
		strip.transform.localPosition = _stripPosition;
	}
	
	public void AnimateSliderValue(float pPercent)
	{
		_valueFrom = slider.sliderValue;
		_valueTo = pPercent;
		// The delay counts down in scaled time in Update before the animation starts.
		_delay = 1.0f;
		_state = States.ANIMATION_BEGIN;
	}
	
	bool hasVehiclesToComplete
	{
		get
		{
			// Keeps currentVehicleUnlockValue from indexing past the last threshold.
			return _vehicleIndex < vehicleValues.Length;
		}	
	}
	
	float currentVehicleUnlockValue
	{
		get
		{
			return vehicleValues[_vehicleIndex];
		}
	}
	
	void Update()
	{
		if(_delay > 0.0f)
		{
			_delay -= Time.deltaTime;
			return;
		}
		
		if(_state == States.ANIMATION_BEGIN)
		{
			_animationLerpProgress = 0;
			_state = States.ANIMATION_UPDATE; 
		}
		else if(_state == States.ANIMATION_UPDATE)
		{

			_animationLerpProgress += Time.deltaTime;
			// The lerp progress is in seconds, so any move takes about one second. Once the target
			// is reached, SetSliderValue snaps to it and returns to READY.
			if(slider.sliderValue< _valueTo)
			{
				slider.sliderValue = Mathf.Lerp(_valueFrom, _valueTo, _animationLerpProgress);
				UpdateStrip();
				
			}
			else
			{
				SetSliderValue(_valueTo);	
			}

				
			if(hasVehiclesToComplete)
			{
				// At most one vehicle unlocks per frame, because the index moves up only after
				// each unlock.
				if(slider.sliderValue >= currentVehicleUnlockValue)
				{
					UnlockVehicle(_vehicleIndex);	
				}
			}
		}
		
	}
	
	Transform GetVehicleGraphic(int pIndex)
	{
		return vehicleGraphics[pIndex];
	}
	
	void LockVehicle(int pIndex)
	{
		Transform graphic = GetVehicleGraphic(pIndex);
	}
	
	void UnlockVehicle(int pIndex)
	{
		
		Transform graphic = GetVehicleGraphic(pIndex);
		// The first sequence found under the graphic plays its unlock. The index still advances
		// when there is none.
		HelloSequence seq = graphic.GetComponentInChildren<HelloSequence>();
		
		
		if(seq != null)
		{
			seq.Play(null);	
		}
		
		_vehicleIndex++;
	}
}
