/*
 * Holds player settings as serialisable fields, with defaults set in the initialisers. These cover
 * look and movement options, screen size, a list of graphic presets, post effects, audio volumes
 * and key bindings. GraphicPreset stores each quality setting as an integer level. Its Equals
 * compares the levels only, so two presets that differ just in name are equal.
 */
using UnityEngine;

[System.Serializable]
public class SettingsSave
{
	public enum ComputeUnit{
		CPU,
		GPU
	}
	
	[System.Serializable]
	public struct GraphicPreset{
		public string name;
		
		/// <summary>
		/// Range limits the inspector to the levels listed in each tooltip; values assigned from
		/// code are not clamped.
		/// </summary>
		[Tooltip("LOW(eight) = 0, MEDIUM(quarter) = 1, HIGH(half) = 2, ULTRA(full) = 3")]
		[Range(0,3)]
		public int textureQuality;
		
		[Tooltip("NO = 0, Low = 1, Medium = 2, High = 3, Ultra = 4, Extreme = 5")]
		[Range(0,5)]
		public int antiAliasing;

		[Tooltip("LOW(low) = 0, MEDIUM(medium) = 1, HIGH(high) = 2, ULTRA(veryhigh) = 3")]
		[Range(0,3)]
		public int shadowResolution;

		[Tooltip("Very Lwo = 0, Low = 1, Medium = 2, High = 3, Ultra = 4")]
		[Range(0,4)]
		public int shadowDistance;

		[Header("Water")]
		[Tooltip("LOW = 0, MEDIUM = 1, HIGH = 2, ULTRA = 3, EXTREME = 4")]
		[Range(0,4)]
		public int waterResolution;
		
		[Tooltip("LOW = 0, MEDIUM = 1, HIGH = 2")]
		[Range(0,2)]
		public int waterQuality;

		[Header("Sky")]
		[Range(0,10)]
		public int skyCloudQuality;
		
		[Range(0,10)]
		public int skyCloudDetail;
		
		public bool skyUseTemporalyAntialiasing;


		/// <summary>
		/// Any object that is not a GraphicPreset, null included, gives false; name is not
		/// compared.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj is GraphicPreset) {
				GraphicPreset gp=(GraphicPreset)obj;
				return
				(
					gp.textureQuality==this.textureQuality &&
					gp.antiAliasing==this.antiAliasing &&
					gp.shadowResolution==this.shadowResolution && 
					gp.shadowDistance==this.shadowDistance && 
					gp.waterResolution==this.waterResolution && 
					gp.waterQuality==this.waterQuality && 
					gp.skyCloudQuality==this.skyCloudQuality && 
					gp.skyCloudDetail==this.skyCloudDetail && 
					gp.skyUseTemporalyAntialiasing==this.skyUseTemporalyAntialiasing);
			}
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Ranges from 1 to 10 and defaults to the middle value 5.
	/// </summary>
	[Range(1,10)]
	public int sensitivity=5;
	
	[Header("Game Settings")]
	public bool invertlookX;
	
	public bool invertlookY;
	
	public bool autoaim=true;
	
	public bool autojump=true;

	public bool allowHints=true;
	
	[Range(1,10)]
	public int creativeFlySpeed=5;
	
	/// <summary>
	/// No initialiser, so both stay 0 until set.
	/// </summary>
	public int screenWidth;
	
	public int screenHeight;

	public GraphicPreset[] graphicPresets;


	[Header("Graphic Settings")]
	
	public bool fullScreen=true;

	public bool sunShafts=true;

	public bool smallCubes=true;

	/// <summary>
	/// Ranges from -10 to 10 and defaults to 0.
	/// </summary>
	[Range(-10,10)]	
	public int gamma;

	public bool guiOn=true;

	/// <summary>
	/// With the default of 1, this points at the second entry of graphicPresets.
	/// </summary>
	[Tooltip("Index of graphic presset thet sat as defaul in default settings, be careful that index is less then graphic pressets count")]
	public int defaultGraphicPressetIndex=1;

	[Header("Post Process Effects")]
	
	public bool ambientOclusion=true;

	public bool bloom=true;

	public bool vignette=true;
	
	[Header("Audio Settings")]
	
	public bool mute = false;
	
	/// <summary>
	/// Volumes run from 0 to 1; music and sfx both default to 0.7.
	/// </summary>
	[Range(0,1)]
	public float music = .7f;
	
	[Range(0,1)]
	public float sfx = .7f;

	[Header("Controls Settings")]
	
	public KeyCode moveUp=KeyCode.W;
	
	public KeyCode moveDown=KeyCode.S;
	
	public KeyCode moveRight=KeyCode.D;
	
	public KeyCode moveLeft=KeyCode.A;
	
	/// <summary>
	/// Mouse0, Mouse1 and Mouse2 are the left, right and middle mouse buttons rather than keyboard
	/// keys.
	/// </summary>
	public KeyCode createUseAutoAim=KeyCode.Mouse0;
	
	public KeyCode destroyAttack=KeyCode.Mouse1;
	
	public KeyCode detonateMines=KeyCode.F;

	public KeyCode dropItemFlyOnOf=KeyCode.Mouse2;

	public KeyCode jumpFlyUp=KeyCode.Space;

	public KeyCode jumpFlyDown=KeyCode.LeftShift;
	
	public KeyCode previousItem=KeyCode.Q;
	
	public KeyCode nextItem=KeyCode.E;

	public KeyCode switchView=KeyCode.R;
	
	public KeyCode inventory=KeyCode.I;

	public KeyCode help=KeyCode.H;

	//nalod
	public KeyCode sailForward=KeyCode.UpArrow;
	
	public KeyCode sailBackwardGuiOnOff=KeyCode.DownArrow;
	
	public KeyCode sailPaddleRight=KeyCode.RightArrow;
	
	public KeyCode sailPaddleLeft=KeyCode.LeftArrow;
}
