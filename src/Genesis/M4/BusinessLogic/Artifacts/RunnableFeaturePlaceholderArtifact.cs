/*
 * Stands in for a runnable feature that a plugin supplies. It keeps the runner and feature plugin
 * details and forwards each IRunnableFeature and IPointsCollector call to an inner feature set
 * through SetUnderlyingFeature. Every forwarding method first runs _CheckValid, which throws
 * GameInitializationException while no inner feature is set, so SetUnderlyingFeature has to run
 * before any of them. GetExternalRunner, the two plugin detail getters and GetUnderlyingFeature
 * all work without an inner feature. SaveableGame, declared alongside, pairs a game with its
 * plugin details.
 */
using System;
using System.Collections.Generic;

using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic.Plugin;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class RunnableFeaturePlaceholderArtifact : IExternalRunnableFeature, IPointsCollector, IRunnableFeature
	{
		public SaveablePlugin RunnerPluginDetails;

		public SaveablePlugin FeaturePluginDetails;

		/// <summary>
		/// Marked NonSerialized, so serializers that honour the attribute leave this field out.
		/// After loading it is null until SetUnderlyingFeature sets it again.
		/// </summary>
		[NonSerialized]
		protected IRunnableFeature RunnerPlugin;

		public int GetWeight()
		{
			_CheckValid();
			return RunnerPlugin.GetWeight();
		}

		public int GetPlayOrder()
		{
			_CheckValid();
			return RunnerPlugin.GetPlayOrder();
		}

		public bool GetContinueToNext()
		{
			_CheckValid();
			return RunnerPlugin.GetContinueToNext();
		}

		public bool UseExactPoints()
		{
			_CheckValid();
			return RunnerPlugin.UseExactPoints();
		}

		public string GetRunnableIdentifier()
		{
			_CheckValid();
			return RunnerPlugin.GetRunnableIdentifier();
		}

		public List<IRunnableComponent> RunnableComponents()
		{
			_CheckValid();
			return RunnerPlugin.RunnableComponents();
		}

		public void Verify()
		{
			_CheckValid();
			RunnerPlugin.Verify();
		}

		public IExternalRunnableFeature GetExternalRunner()
		{
			// Returns the placeholder itself without any inner-feature check, so the plugin
			// details can be reached before a runner is attached.
			return this;
		}

		public InternalFeatureIdentifier GetExternallyIdentifiableChoice()
		{
			// Checks for null itself instead of calling _CheckValid, so its exception message
			// differs from the one the other methods throw.
			if (RunnerPlugin != null)
			{
				return RunnerPlugin.GetExternallyIdentifiableChoice();
			}
			throw new GameInitializationException("Inner Runner (plugin) is null");
		}

		public int PointsRequired()
		{
			_CheckValid();
			return RunnerPlugin.PointsRequired();
		}

		public bool RemovePointsAfterRunning()
		{
			_CheckValid();
			return RunnerPlugin.RemovePointsAfterRunning();
		}

		public string GetPointSymbol()
		{
			_CheckValid();
			return RunnerPlugin.GetPointSymbol();
		}

		public string GetFriendlyIdentifier()
		{
			_CheckValid();
			return RunnerPlugin.GetFriendlyIdentifier();
		}

		public void SetPointSymbol(string symbol)
		{
			_CheckValid();
			RunnerPlugin.SetPointSymbol(symbol);
		}

		public SaveablePlugin GetFeaturePlugin()
		{
			return FeaturePluginDetails;
		}

		public SaveablePlugin GetRunnerPlugin()
		{
			return RunnerPluginDetails;
		}

		public IRunnableFeature GetUnderlyingFeature()
		{
			return RunnerPlugin;
		}

		public void SetUnderlyingFeature(IRunnableFeature feature)
		{
			Verifier.CheckNull(feature);
			RunnerPlugin = feature;
		}

		private void _CheckValid()
		{
			if (RunnerPlugin == null)
			{
				throw new GameInitializationException("Plugin Runner NOT set!");
			}
		}
	}
}

namespace Genesis.M4.BusinessLogic
{
	public class SaveableGame
	{
		public GameArtifact TheGame;

		public SaveablePlugin[] Plugins;
	}
}
