/*
 * Base for the feature toggles: each subclass states its default, and FeatureEnabled defers to the
 * container's IFeatureToggleEvaluator, falling back to that default when none resolves. The static
 * helpers build a fresh toggle instance and read its FeatureEnabled.
 */
using System;
using System.Collections.Concurrent;
using BELROBEX.IocContainer;

namespace BELROBEX.TxcareFeatureToggles
{
	public abstract class TxcareFeatureToggle : IFeatureToggle
	{
		private static readonly ConcurrentDictionary<Type, bool> EnabledFeatureToggleCache = new ConcurrentDictionary<Type, bool>();
		protected abstract bool EnabledByDefault { get; }

		/// <summary>
		/// For unit testing use IoContainer.Container.Register
		/// </summary>
		private IFeatureToggleEvaluator FeatureToggleEvaluator 
		{ 
			get 
			{
				try
				{
					return IoContainer.Container.GetInstanceOf<IFeatureToggleEvaluator>();
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The evaluator is looked up on each read; a lookup that throws yields null and thus the
		/// subclass default.
		/// </summary>
		public bool FeatureEnabled => FeatureToggleEvaluator?.EvaluateFeatureToggle(this) ?? EnabledByDefault;

		internal bool DefaultValue => EnabledByDefault;

		public static bool IsFeatureEnabled<F>() where F : IFeatureToggle, new()
		{
			F featureToggle = new F();
			return featureToggle.FeatureEnabled;
		}

		public static bool IsFeatureEnabled(Type featureType)
		{
			bool isEnabled = false;
			// Types without a public parameterless constructor, or that do not implement
			// IFeatureToggle, report false.
			var ctor = featureType.GetConstructor(Type.EmptyTypes);
			if (ctor != null)
			{
				var featureToggle = ctor.Invoke(null) as IFeatureToggle;
				if (featureToggle != null)
				{
					isEnabled = featureToggle.FeatureEnabled;
				}
			}

			return isEnabled;
		}
	}
} 
