// Stand-in for the post-processing stack's profile and models (UnityEngine.PostProcessing, with the game's own additions): plain, it keeps what is set.
namespace UnityEngine.PostProcessing
{
	/// <summary>
	/// Derives straight from Object in this stub, unlike the post-processing stack, whose profile
	/// is a ScriptableObject asset; here each model is a plain object made with the profile.
	/// </summary>
	public class PostProcessingProfile : Object
	{
		public AntialiasingModel antialiasing = new AntialiasingModel();
		public BloomModel bloom = new BloomModel();
		public ColorGradingModel colorGrading = new ColorGradingModel();
		public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
		public VignetteModel vignette = new VignetteModel();
	}

	public abstract class PostProcessingModel
	{
		public bool enabled { get; set; }
	}

	public class AmbientOcclusionModel : PostProcessingModel { }

	public class VignetteModel : PostProcessingModel { }

	public class AntialiasingModel : PostProcessingModel
	{
		public enum FxaaPreset { ExtremePerformance, Performance, Default, Quality, ExtremeQuality }

		public struct Settings
		{
			public FxaaPreset fxaaPreset;

			public static Settings fxaaExtemePerfomance => new Settings { fxaaPreset = FxaaPreset.ExtremePerformance };
			public static Settings fxaaPerfomance => new Settings { fxaaPreset = FxaaPreset.Performance };
			public static Settings defaultSettings => new Settings { fxaaPreset = FxaaPreset.Default };
			public static Settings fxaaQuality => new Settings { fxaaPreset = FxaaPreset.Quality };
			public static Settings fxaaExtremeQuality => new Settings { fxaaPreset = FxaaPreset.ExtremeQuality };
		}

		public Settings settings { get; set; } = Settings.defaultSettings;
	}

	public class BloomModel : PostProcessingModel
	{
		public struct Settings
		{
			public float intensity;

			/// <summary>The settings with another bloom intensity.</summary>
			public static Settings NewSettingsWithIntensizy(float intensity, Settings settings)
			{
				settings.intensity = intensity;
				return settings;
			}
		}

		public Settings settings { get; set; }
	}

	public class ColorGradingModel : PostProcessingModel
	{
		public struct Settings
		{
			public float linearGamma;

			/// <summary>The settings with another gamma offset.</summary>
			public static Settings SetLinearGama(float gamma, Settings settings)
			{
				settings.linearGamma = gamma;
				return settings;
			}
		}

		public Settings settings { get; set; }
	}
}
