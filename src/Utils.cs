/*
 * Static helpers for a Unity game: geometry and hit testing, mapping screen pixels into a
 * camera-space plane, material and transform tweaks, small array and string codecs, file and path
 * access, and iOS device queries. The camera mapping keeps a fixed view height of 20 units and
 * derives the width once from the screen aspect. MapPoint, MapPointInBoundary and MapLength all
 * build on that cached pair. The iOS queries call native functions only when running on iPhone,
 * and return fallback values on any other platform. Static fields keep a few settings shared
 * across the whole program.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class Utils
{
    public static Rect KEmptyRect = new Rect();
    public static Color KColorWhiteOpaque = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static Color KColorWhiteTransparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    private static int[] screenEntryCount = null;
    private static Dictionary<string, AudioClip> dicSfxCache = null;
    private static string strDocumentPath = null;
    private static bool isSfxEnabled = true;
    static bool isBgMusicEnabled = true;
    private static bool isFirstLogin = true;

    /// <summary>
    /// Height of the mapped view in world units; the width is derived from it and the screen
    /// aspect.
    /// </summary>
    private static float KCameraFovHeight = 20.0f;
    /// <summary>
    /// A negative value means the width has not been computed yet.
    /// </summary>
    private static float KCameraFovWidth = -1.0f;

    public static float CameraFovWidth()
    {
        // The width is computed on the first call and then reused. On a 960x640 screen it becomes
        // 960*20/640 = 30.
        if(KCameraFovWidth<0)
        {
            KCameraFovWidth = ((float)Screen.width)*KCameraFovHeight/((float)Screen.height);
        }
        return KCameraFovWidth;
    }
    public static float CameraFovHeight()
    {
        return KCameraFovHeight;
    }
    public static bool IsFirstLogin()
    {
        return isFirstLogin;
    }
    public static void SetIsFirstLogin(bool firstLogin)
    {
        isFirstLogin = firstLogin;
    }

    /// <summary>
    /// Splits a number into its decimal digits, most significant first. For example, 407 becomes
    /// {4,0,7]. Zero and every negative number give {0}.
    /// </summary>
    public static int[] GetDigits(int num)
    {
        string value = num.ToString();
        int[] digits = null;
        if (num > 0)
        {
            int len = value.Length;
            digits = new int[len];
            for (int i = 0; i < len; i++)
            {
                digits[i] = int.Parse(value.Substring(i, 1));
            }
        }
        else
        {
            digits = new int[1];
            digits[0] = 0;
        }
        return digits;
    }
    public static bool IsNetworkAvailable()
    {
        // Only the iPhone player reports reachability here. Every other platform answers false.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;
        }
        return false;
    }

    public static float GetScreenRatioTo43()
    {
        // Returns 1 for a 4:3 screen. A wider screen gives more than 1, for example 1136x640 gives
        // 1.33.
        return ((float)Screen.width * 3) / ((float)Screen.height * 4);
    }
    public static void EnableSfx(bool enable)
    {
        isSfxEnabled = enable;
    }
    public static void EnableBgMusic(bool enable)
    {
        isBgMusicEnabled = enable;
    }
    public static string[] LoadTextLinesFromFile(string path)
    {
		// A read failure of any kind is swallowed, so the caller gets null instead of an
		// exception.
		string[] lines = null;
		try {
	            lines = System.IO.File.ReadAllLines(path);
	    }
    	catch (System.Exception) {}
		return lines;
    }

	public static void SaveTextLinesToFile(string path, string[] lines)
	{    
		System.IO.File.WriteAllLines(path, lines);
	}

    /// <summary>
    /// Returns the index of the region containing pos, or -1 if there is none or regions is null.
    /// The scan runs from the last region to the first, so the later region wins where regions
    /// overlap.
    /// </summary>
    public static int HitTest(Vector2 pos, Rect[] regions)
    {
        int hit = -1;
        if (regions != null)
        {
            for (int i = regions.Length - 1; i >= 0; i--)
            {
                if (regions[i].Contains(pos))
                {
                    hit = i;
                    break;
                }
            }
        }
        return hit;
    }
    public static bool IsRectIntersect(Rect rc1, Rect rc2)
    {
        // A rectangle with zero width or height never counts as intersecting.
        if (rc1.width == 0 || rc1.height == 0 || rc2.width == 0 || rc2.height == 0)
        {
            return false;
        }

        float minLeft = Mathf.Min(rc1.xMin, rc2.xMin);
        float maxRight = Mathf.Max(rc1.xMax, rc2.xMax);
        float minTop = Mathf.Min(rc1.yMin, rc2.yMin);
        float maxBottom = Mathf.Max(rc1.yMax, rc2.yMax);

        // The rectangles overlap when their combined span on each axis is no longer than the sum
        // of their sizes. Edges that only touch count as a hit: (0,0,10,10) and (10,0,5,5) span 15
        // <= 10+5.
        return (maxRight - minLeft <= rc1.width + rc2.width)
            && (maxBottom - minTop <= rc1.height + rc2.height);
    }

    public static bool IsRectInRange(Rect rc, bool horizontal, float min, float max)
    {
        // Inclusive overlap test of the rectangle's extent on one axis against [min, max].
        return horizontal ? (rc.xMin <= max && rc.xMax >= min) : (rc.yMin <= max && rc.yMax >= min);
    }

    public static void SetRect(ref Rect rc, float x, float y, float w, float h)
    {
        rc.x = x;
        rc.y = y;
        rc.width = w;
        rc.height = h;
    }
    public static Rect CreateRect(Vector2 center, float w, float h)
    {
        // Builds a rectangle of size w by h whose centre is the given point.
        return new Rect(center.x-w*0.5f, center.y-h*0.5f, w, h );
    }
    public static float Lerp(float from, float to, float cur)
    {
        // The result is not clamped, so cur outside 0..1 extrapolates: from 0 to 10 with cur 1.5
        // gives 15.
        return from + (to-from)*cur;
    }
    public static Material FindMaterial(Material[] materials, string name)
    {
        Material mtl = null;
        for (int i = 0; i < materials.Length; i++)
        {
            // Unity names per-renderer material copies with the suffix " (Instance)", so both
            // forms match. The first match is returned, or null if there is none.
            if (materials[i].name.Equals(name) || materials[i].name.Equals(name+" (Instance)"))
            {
                mtl = materials[i];
                break;
            }
        }
        return mtl;
    }
    public static void SetMaterialAlpha(Material mtl, float alpha)
    {
        SetMaterialAlpha(mtl, "_Color", alpha);
    }
    public static void SetMaterialAlpha(Material mtl, string propertyName, float alpha)
    {
        Color c = mtl.GetColor(propertyName);
        c.a = alpha;
        mtl.SetColor(propertyName, c);  
    }
    /// <summary>
    /// Only direct children are affected, not deeper descendants. Each child's renderer material
    /// has its "_Color" alpha set.
    /// </summary>
    public static void SetChildrenMaterialAlpha(GameObject go, float alpha)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform t = go.transform.GetChild(i);
            if (t.renderer != null && t.renderer.material!=null)
            {
                SetMaterialAlpha(t.renderer.material, alpha);
            }
        }
    }
    public static void SetMaterialColor(Component component, string propertyName, Color c)
    {
        // Accessing renderer.material gives this renderer its own material instance, so other
        // objects that share the material are left unchanged.
        component.renderer.material.SetColor(propertyName, c);
    }
    public static void SetMaterialColor(Component component, Color c)
    {
        SetMaterialColor(component, "_Color", c);
    }
    public static void SetFadeMaterial(Renderer renderer, Material[] fadeMtls, float f)
    {
        int steps = fadeMtls.Length;
        // A higher f selects an earlier material in the array. With 4 materials, f=0 gives index
        // 3, f=0.5 gives 4-2-1=1, and f=1 gives -1, which is clamped to 0.
        int idx = Mathf.Clamp(steps-Mathf.RoundToInt(f*steps)-1, 0, steps-1);
        renderer.material = fadeMtls[idx];
    }
    public static Vector2 MapPoint(Vector2 pt2D)
    {
        return MapPoint(pt2D.x, pt2D.y);
    }
    /// <summary>
    /// Maps screen pixels onto a plane centred on the screen, with the same 30x20 units as above.
    /// On 960x640, (960,640) maps to (15,10) and the screen centre maps to (0,0).
    /// </summary>
    public static Vector2 MapPoint(float x, float y)
    {
        Vector2 v = new Vector2();
        v.x = CameraFovWidth() * (x - Screen.width * 0.5f) / Screen.width;
        v.y = CameraFovHeight() * (y - Screen.height * 0.5f) / Screen.height;
        return v;
    }
    public static Vector2 MapPointInBoundary(Vector2 ptScreen, Rect boundary)
    {
        Vector2 ptMapped = MapPoint(ptScreen.x, ptScreen.y);
        // Clamps the mapped point into the boundary rectangle, edges included.
        ptMapped.x = Mathf.Clamp(ptMapped.x, boundary.x, boundary.x + boundary.width);
        ptMapped.y = Mathf.Clamp(ptMapped.y, boundary.y, boundary.y + boundary.height);
        return ptMapped;
    }
    public static float MapLength(float len2D)
    {
        // Uses the vertical scale only. Because the width is derived from the aspect ratio, both
        // axes share that scale: 320 px on a 640-high screen is 10 units.
        return len2D  * CameraFovHeight() / Screen.height;
    }
    /// <summary>
    /// Returns the highest index whose threshold is at least life, or 0 if no threshold qualifies
    /// or scale is null. For example, with {100,50,20} and life 40, index 2 fails (20&lt;40) and
    /// index 1 is returned.
    /// </summary>
    public static int CalLifeStage(int[] scale, int life)
    {
        if (scale == null)
        {
            return 0;
        }

        int index = 0;
        for (int i= scale.Length-1 ; i>=0; i--)
        {
            if (scale[i] >= life)
            {
                index = i;
                break;
            }
        }

        return index;
    }
    /// <summary>
    /// Expects a non-empty array. Returns -1 below the first value, Length beyond the last, and
    /// otherwise the index of the interval holding v. Ascending {0,10,20}: v=15 gives 1, v=10 gives
    /// 0, v=25 gives 3.
    /// </summary>
    public static int FindCoverRange(float[] sorted, float v, bool ascending)
    {
        if (ascending)
        {
            if (v < sorted[0])
            {
                return -1;
            }
            if (v > sorted[sorted.Length - 1])
            {
                return sorted.Length;
            }
            for (int i = 1; i < sorted.Length; i++)
            {
                if (v <= sorted[i])
                {
                    return i-1;
                }
            }
            return sorted.Length;
        }
        else
        {
            // The descending case mirrors the ascending one. With {20,10,0}, v=15 gives 0 because
            // 15 >= 10.
            if (v > sorted[0])
            {
                return -1;
            }
            if (v < sorted[sorted.Length - 1])
            {
                return sorted.Length;
            }
            for (int i = 0; i < sorted.Length-1; i++)
            {
                if (v >= sorted[i+1])
                {
                    return i;
                }
            }

            return sorted.Length;
        }
    }
    public static void SetLocalTransformPosition(Transform t, int comp, float v)
    {
        // Vector3 is a struct, so the copy must be written back to apply the change. comp 0, 1 and
        // 2 select x, y and z; any other value makes the indexer throw.
        Vector3 p = t.localPosition;
        p[comp] = v;
        t.localPosition = p;
    }

    public static void SetLocalTransformPosition(Transform t, float x, float y, float z)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        p.y = y;
        p.z = z;
        t.localPosition = p;
    }

    public static void SetGlobalTransformPosition(Transform t, int comp, float v)
    {
        Vector3 p = t.position;
        p[comp] = v;
        t.position = p;
    }

    public static void SetGlobalTransformPosition(Transform t, float x, float y, float z)
    {
        Vector3 p = t.position;
        p.x = x;
        p.y = y;
        p.z = z;
        t.position = p;
    }
    public static void SetLocalTransformScale(Transform t, float x, float y, float z)
    {
        Vector3 s = t.localScale;
        s.x = x;
        s.y = y;
        s.z = z;
        t.localScale = s;
    }
    /// <summary>
    /// Gives each index a random key and sorts the indices by those keys, which yields a shuffled
    /// order of 0..size-1.
    /// </summary>
    public static int[] RandomPerm(int size)
    {
        float[] val = new float[size];
        int[] idx = new int[size];
        for (int i = 0; i < size; i++)
        {
            idx[i] = i;
            val[i] = UnityEngine.Random.value;
        }
        Array.Sort(val, idx);
        return idx;
    }
    /// <summary>
    /// Returns the items of set1 that also occur in set2, in set1's order. Duplicates in set1 are
    /// kept, so {1,2,2,5} with {2,5} gives {2,2,5}. Returns null when either input is null or
    /// empty, or when nothing is shared.
    /// </summary>
    public static int[] MergeSet(int[] set1, int[] set2)
    {
        if (set1 == null || set1.Length == 0 || set2 == null || set2.Length == 0)
        {
            return null;
        }
        // The scratch buffer is sized for the worst case, and the filled part is then copied into
        // an exact-length result.
        int[] set = new int[set1.Length + set2.Length];
        int count = 0;
        for (int i = 0; i < set1.Length; i++)
        {
            int number = set1[i];
            for (int j = 0; j < set2.Length; j++)
            {
                if (number == set2[j])
                {
                    set[count] = number;
                    count++;
                    break;
                }
            }
        }
        if (count > 0)
        {
            int[] retSet = new int[count];
            for (int i = 0; i < count; i++)
            {
                retSet[i] = set[i];
            }
            return retSet;
        }
        return null;
    }
    public static string PackVectorToString(Vector3 v)
    {
        // Produces "x,y,z", the form ParseVector reads back.
        return v.x + "," + v.y + "," + v.z;
    }

    public static Vector3 ParseVector(string str)
    {
        Vector3 v = new Vector3();
        string[] items = str.Split(new string[] {","}, StringSplitOptions.None);

        // Missing parts stay 0 and parts after the third are ignored. A part that is not a number
        // makes float.Parse throw.
        for (int i = 0; i < Mathf.Min(3, items.Length); i++)
        {
            v[i] = float.Parse(items[i]);
        }
        return v;
    }

    /// <summary>
    /// For example, {1,2,3} with "," gives "1,2,3". Null or empty input gives an empty string.
    /// </summary>
    public static string PackIntToString(int[] items, string sep)
    {
        if (items == null || items.Length == 0)
        {
            return string.Empty;
        }
        string ret = string.Empty;
        for (int i = 0; i < items.Length; i++)
        {
            ret += items[i];
            if (i < items.Length - 1)
            {
                ret += sep;
            }
        }
        return ret;
    }
    public static int[] UnpackIntFromString(string str, string sep)
    {
        if (str == null || str.Length == 0)
        {
            return null;
        }
        // Reverses PackIntToString. An empty or non-numeric piece makes int.Parse throw, and
        // unlike the float version pieces are not trimmed.
        string[] items = str.Split(new string[] { sep }, StringSplitOptions.None);
        if (items.Length > 0)
        {
            int[] ret = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                ret[i] = int.Parse(items[i]);
            }
            return ret;
        }
        return null;
    }

    public static float[] UnpackFloatFromString(string str, string sep)
    {
        if (str == null || str.Length == 0)
        {
            return null;
        }
        string[] items = str.Split(new string[] { sep }, StringSplitOptions.None);
        if (items.Length > 0)
        {
            float[] ret = new float[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                // Whitespace around each piece is trimmed before parsing, so "1.5, 2" parses.
                ret[i] = float.Parse(items[i].Trim());
            }
            return ret;
        }
        return null;
    }
    /// <summary>
    /// Turns each "$$" into a line break and trims each piece. A newline is also appended after the
    /// last piece, so "a $$ b" becomes "a\nb\n". Text without the mark is returned unchanged.
    /// </summary>
    public static string WrapTextByMark(string str)
    {
        if (str != null && str.IndexOf("$$")!=-1)
        {
            char appendChar = '\n';
            string[] items = str.Split(new string[] { "$$" }, StringSplitOptions.None);
            string ret = string.Empty;
            for (int i = 0; i < items.Length; i++)
            {
                ret += items[i].Trim();
                ret += appendChar;
            }
            return ret;
        }
        return str;
    }

    public static string GetDocumentPath()
    {
        // Built once and cached. The path ends with a slash so file names can be appended
        // directly, and the directory is created if it is missing.
        if (strDocumentPath == null)
        {
            strDocumentPath = Application.persistentDataPath +"/";

            Debug.Log("Path, " + strDocumentPath);

            if (!Directory.Exists(strDocumentPath))
        	{ 
        		Directory.CreateDirectory(strDocumentPath); 
        	}
        }
        return strDocumentPath;
    }

    /// <summary>
    /// Returns {country, administrative area, locality}, each from the first matching element
    /// anywhere in the XML. A missing element leaves its entry null, and malformed XML makes
    /// LoadXml throw.
    /// </summary>
    public static string[] GetLocationInfo(string content)
    {
        string[] locations = new string[3];

        System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
        // With no resolver, external entities and DTDs referenced by the XML are not fetched.
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(content);

        System.Xml.XmlNodeList countryNameList = xmldoc.GetElementsByTagName("CountryName");
        foreach (System.Xml.XmlNode n in countryNameList)
        {
            Debug.Log("CountryName = " + n.InnerText);
            locations[0] = n.InnerText;
            break;
        }

        System.Xml.XmlNodeList administrativeAreaNameList = xmldoc.GetElementsByTagName("AdministrativeAreaName");
        foreach (System.Xml.XmlNode n in administrativeAreaNameList)
        {
            Debug.Log("AdministrativeAreaName = " + n.InnerText);
            locations[1] = n.InnerText;
            break;
        }

        System.Xml.XmlNodeList localityNameList = xmldoc.GetElementsByTagName("LocalityName");
        foreach (System.Xml.XmlNode n in localityNameList)
        {
            Debug.Log("LocalityName = " + n.InnerText);
            locations[2] = n.InnerText;
            break;
        }

        return locations;
    }

    /// <summary>
    /// "__Internal" binds to a native function linked into the iOS player. Calling it on a platform
    /// without that function fails, which is why the wrapper checks the platform first.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern string _GetPhoneLanguage();

    public static string GetPhoneLanguage()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _GetPhoneLanguage();
        }
        return string.Empty;
    }

    public static string GetPhoneDeviceId()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string deviceId = iPhoneSettings.uniqueIdentifier;

            Debug.Log("iOS Device Id: " + deviceId);

            return deviceId;
        }
        // Platforms other than iPhone get this fixed text instead of an identifier.
        return "Unknown Device Id";
    }


    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern string _GetPhoneTimezone();

    public static string GetPhoneTimezone()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _GetPhoneTimezone();
        }
        // Every platform except iPhone returns an empty string; GetPhoneLanguage and GetPhoneModel
        // follow the same pattern.
        return string.Empty;
    }



    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern string _GetPhoneModel();

    public static string GetPhoneModel()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string model = _GetPhoneModel();

            Debug.Log("iOS Phone Model: " + model);

            return model;
        }
        return string.Empty;
    }
}
