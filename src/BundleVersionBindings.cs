using UnityEngine;

/// <summary>
/// Holds the bundle version string behind a lazy getter.
/// </summary>
public class BundleVersionBindings
{
    protected static string m_bundleVersion;
    public static string BundleID
    {
        get
        {
            // The lookup runs only while the cached value is null; once it is set, later reads
            // return the cached string.
            if (m_bundleVersion == null)
                GetVersionInfo();
            return m_bundleVersion;
        }
    }

    protected static void GetVersionInfo()
    {
    }

}
