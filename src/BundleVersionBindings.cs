using UnityEngine;

/// <summary>
/// Holds the bundle id behind a lazy getter.
/// </summary>
public class BundleVersionBindings
{
    protected static string m_bundleId;
    public static string BundleID
    {
        get
        {
            // The lookup runs only while the cached value is null; once it is set, later reads
            // return the cached string.
            if (m_bundleId == null)
                GetVersionInfo();
            return m_bundleId;
        }
    }

    protected static void GetVersionInfo()
    {
    }

}
