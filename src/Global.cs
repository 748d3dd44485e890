using UnityEngine;

/// <summary>
/// Keeps the build edition, the store links and the new-or-continue flag in statics, so every scene
/// reads the same values.
/// </summary>
public class Global : MonoBehaviour {
    /// <summary>
    /// The numeric values double as indexes into AppURLs and BundleIDs, so a new edition needs an
    /// entry added at the same position in both arrays.
    /// </summary>
    public enum BuildVersion { iOSPaid=0, iOSFree, AndroidPaid, AndroidFree, AmazonDroidPaid, AmazonDroidFree, AndroidSamsung, Web}; // builds should be mutually exclusive
    public static BuildVersion _currentVersion = BuildVersion.AndroidFree;     // make sure this is set correctly before build
	/// <summary>
	/// Indexed by (int)_currentVersion; AndroidFree (3) picks the fourth entry.
	/// </summary>
	public static string[] AppURLs = new string[] {"https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=509865108&type=Purple+Software", // iOS Paid App
																					 "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=532410345&type=Purple+Software", // iOS Free App
																					 "http://play.google.com/store/apps/details?id=com.telnorio.vvv",  // Android Paid App
																					 "http://play.google.com/store/apps/details?id=com.telnorio.vvvfree", // Android Free App
																					 "http://www.amazon.com/gp/mas/dl/android?p=com.telnorio.vvv",
	  																				 "http://www.amazon.com/gp/mas/dl/android?p=com.telnorio.vvvfree",
		                                                                             "http://apps.samsung.com",
	  																				 "http://www.telnorio.com"
																					};
   /// <summary>
   /// Several editions share a bundle ID, so an ID alone does not identify the edition.
   /// </summary>
   public static string[] BundleIDs =  new string[] {"com.telnorio.villagersvsvampire", // iOS Paid App
                                                    "com.telnorio.villagersvsvampirefree", // iOS Free App
                                                    "com.telnorio.vvv",  // Android Paid App
                                                    "com.telnorio.vvvfree", // Android Free App
                                                    "com.telnorio.vvv",
                                                    "com.telnorio.vvvfree",
												    "com.telnorio.vvv",
                                                    "com.telnorio.villagersvsvampire"
												   };
	
    /// <summary>
    /// 1 means a new game and 0 means continue from the save.
    /// </summary>
    public static int gamestart=0;
	// Use this for initialization
	void Start () {
	}
	
    public static void SetBuildVersion(BuildVersion bv)
    {
        _currentVersion=bv;
    }
	
	void Awake () {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);
	}

    // starting new game or continuing from previous save
    public static void NewGame()
    {
        gamestart=1;
    }
    public static void Continue()
    {
        gamestart=0;
    }
}
