using UnityEngine;

/// <summary>
/// One package line of version.txt: file name, version, CRC and size in bytes, separated by tabs;
/// and the download the patcher runs for it.
/// </summary>
public class AssetBundleInfo
{
	public string Filename;
	public int VersionNum;
	public uint CRC;
	public int Size;

	public WWW Link;
	public float fStartTime;
	public float fTmpProgress;

	/// <summary>
	/// Null for a line of fewer than four fields.
	/// </summary>
	public static AssetBundleInfo Parse(string[] entries)
	{
		if (entries.Length < 4)
			return null;

		return new AssetBundleInfo { Filename = entries[0], VersionNum = int.Parse(entries[1]), CRC = uint.Parse(entries[2]), Size = int.Parse(entries[3]) };
	}
}
