/*
 * Exposes the build's version strings and configuration type as static read-only properties.
 * BundleVersion reads them from the static fields of BundleVersionData, using the Android version
 * and build number, and fullVersion joins the three values with underscores.
 */
namespace net.fendenor.mobile.evliya {
	public class BundleVersion {
		public BundleVersion() {}
	
		public static ConfigurationType ParseConfigurationType(string type) {
			// Only an exact, case-sensitive match of "ADHOC" gives ADHOC. Null or any other string
			// falls back to PRODUCTION.
			if(ConfigurationType.ADHOC.ToString().Equals(type)) {
				return ConfigurationType.ADHOC;
			}
			
			return ConfigurationType.PRODUCTION;
		}

	    public static string bundleVersion {
	        get { return BundleVersionData.bundleVersionAndroid; }
	    }

	    public static string buildNumber {
	        get { return BundleVersionData.buildNumberAndroid; }
	    }

		public static ConfigurationType configurationType {
			get { return ParseConfigurationType(BundleVersionData.configurationType); }
		}

		public static string fullVersion {
			// With the data shown this gives "1.7.1_96_PRODUCTION", since the enum is appended by
			// its name.
			get { return BundleVersion.bundleVersion + "_" + BundleVersion.buildNumber + "_" + BundleVersion.configurationType; }
		}
	}
	
	public class BundleVersionData {
		public BundleVersionData() {}

		public static string bundleVersionAndroid = "1.7.1";
        public static string buildNumberAndroid = "96";

        public static string bundleVersionIOS = "1.7.1";
        public static string buildNumberIOS = "144";

		public static string configurationType = "PRODUCTION";
	}
}
