/*
 * Applies a per-configuration setting to the ParticleSystem on the same object whenever the
 * injected ConfigurationChangedSignal fires, and once at Start with the stored
 * GameProgressData.configuration. Of the entries whose configuration is at or above the new one,
 * the lowest is chosen and handed to Configure.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Linq;

namespace net.fendenor.mobile.evliya
{
    public class ParticleSystemConfigurator : View
    {
        [System.Serializable]
        public class ConfigurationInfo
        {
            public Configuration configuration;
            public bool disable;
            public ParticleSystem configedParticleSystem;
        }

        public ConfigurationInfo[] configs;
        
        [Inject]
        public ConfigurationChangedSignal configurationChangedSignal {get; set;}

        private ParticleSystem _particleSystem;

		protected override void Awake ()
		{
			base.Awake();

            _particleSystem = GetComponent<ParticleSystem>();
		}
		
		// Use this for initialization
		protected override void Start ()
		{
			base.Start();

            // Subscribing covers later changes, while the direct call right after covers the value
            // already in effect.
            configurationChangedSignal.AddListener(OnConfigurationChange);
            OnConfigurationChange(GameProgressData.configuration);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();

			configurationChangedSignal.RemoveListener(OnConfigurationChange);
		}

        void Configure(ConfigurationInfo info)
        {
            // Only disabling is acted on; an entry without disable changes nothing, and emission
            // switched off is not switched back on here.
            if(info.disable)
            {
                _particleSystem.enableEmission = false;
            }
            else
            {
            }
        }

        void OnConfigurationChange(Configuration newConfig)
        {
            // With entries for levels 1 and 3 and a new value of 2, only 3 passes the filter and
            // is used; a new value above every entry selects nothing.
            var sortedConfigs = configs.Where(info => info.configuration >= newConfig).OrderBy(info => info.configuration);

            if(sortedConfigs.Count() > 0)
            {
                ConfigurationInfo info = sortedConfigs.ElementAt(0);
                Configure(info);
            }
        } 
    }
}
