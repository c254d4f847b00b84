/*
 * Toggle handlers for EasyTouch settings: auto-select, auto-update of the picked object, and
 * whether layers 8, 9 and 10 are in the 3D pickable mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;


public class MultiLayerUI : MonoBehaviour 
{
	public void SetAutoSelect( bool value)
	{
		EasyTouch.SetEnableAutoSelect( value);
	}

	public void SetAutoUpdate( bool value)
	{
		EasyTouch.SetAutoUpdatePickedObject( value);
	}

	public void Layer1( bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if ( value)
			mask |= 1 << 8;
		else
		{	
			// The double negation gives ~(~mask | bit), which equals mask & ~bit. For example,
			// mask 257 with layer 8 (256) becomes 1.
			mask = ~mask;
			mask = ~ (mask | 1 << 8);
		}
		EasyTouch.Set3DPickableLayer( mask);
	}

	public void Layer2( bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if ( value)
			mask |= 1 << 9;
		else
		{	
			mask = ~mask;
			mask = ~ (mask | 1 << 9);
		}
		EasyTouch.Set3DPickableLayer( mask);
	}

	public void Layer3( bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if ( value)
			mask |= 1 << 10;
		else
		{	
			mask = ~mask;
			mask = ~ (mask | 1 << 10);
		}
		EasyTouch.Set3DPickableLayer( mask);	
	}

}
