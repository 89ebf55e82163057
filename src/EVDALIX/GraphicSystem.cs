/*
 * Holds the graphics quality level and turns it into a target frame rate and an anti-aliasing
 * level. Setting CurrentQuality only stores those values; SetupFrameRate(bool) and
 * SetupAntiAliasing(bool) apply them to Unity, or force the low defaults when passed false. Awake
 * fits the canvas to the 1136x640 reference size, then subscribes to settings and applies the
 * stored quality once.
 */
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX
{
	public sealed class GraphicSystem : BaseSystem<GraphicSystem>
	{
		// Quality

		public enum Quality
		{
			Low,
			Mid,
			High
		}

		// Private

		private int antiAliasing = 0;
		private Quality currentQuality = Quality.High;
		private int frameRate = 30;
		private int width = 1136;
		private int height = 640;

		// Construct & Destruct

		public GraphicSystem()
		{
			// Do nothing.
		}

		// Public

		public Quality CurrentQuality
		{
			get { return this.currentQuality; }
			set { this.currentQuality = value; this.SetupFrameRate(value); this.SetupAntiAliasing(value); }
		}

		public int DefScreenWidth
		{
			get { return this.width; }
		}

		public int DefScreenHeight
		{
			get { return this.height; }
		}

		public void SetupFrameRate(Quality quality)
		{
			switch (quality)
			{
			// High gives 60 fps, Mid 45 and Low 30; anti-aliasing is 2 for High and Mid and 0 for
			// Low.
			case Quality.High: this.frameRate = 60; break;
			case Quality.Mid : this.frameRate = 45; break;
			case Quality.Low : this.frameRate = 30; break;
			}
		}

		public void SetupAntiAliasing(Quality quality)
		{
			switch (quality)
			{
			case Quality.High: this.antiAliasing = 2; break;
			case Quality.Mid : this.antiAliasing = 2; break;
			case Quality.Low : this.antiAliasing = 0; break;
			}
		}

		public void SetupAntiAliasing(bool adjust)
		{
			int value;
			
			if (adjust)
			{
				value = this.antiAliasing;
			}
			else
			{
				value = 0;
			}
			
			QualitySettings.antiAliasing = value;
		}
		
		public void SetupFrameRate(bool adjust)
		{
			int value;
			
			if (adjust)
			{
				value = this.frameRate;
			}
			else
			{
				// Passing false ignores the chosen quality and sets 30 fps, the same as Low.
				value = 30;
			}
			
			Application.targetFrameRate = value;
		}

		// Protected

		protected override void Awake()
		{
			base.Awake();

			SetupResolution();
			SetupSettings();
		}

		private void SetupResolution()
		{
			CommonTools.AutoScaleCanvas(this.width, this.height);
		}

		private void SetupSettings()
		{
			SingletonNetwork<SettingSystem>.Instance.ActionSettings += this.OnUpdateSettings;
			OnUpdateSettings(SettingSystem.SettingTypes.GraphicQuality);
		}

		private void OnUpdateSettings(SettingSystem.SettingTypes type)
		{
			if (type == SettingSystem.SettingTypes.GraphicQuality)
			{
				string str;
				str = SingletonNetwork<SettingSystem>.Instance.GetProfile(type, out str);
				// Enum.Parse is case-sensitive here and needs the exact text Low, Mid or High; any
				// other text throws.
				CurrentQuality = (Quality)System.Enum.Parse(typeof(Quality), str);
			}
		}
	}
}
