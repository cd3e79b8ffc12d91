using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;
using UnityEngine;

/// <summary>
/// Core services shared by the whole client: logging, conversions between the logical fine
/// coordinates (R, S, T in hundredths of a base cell) and engine coordinates, the non-synchronised
/// random numbers used for visual actors, and access to the shipped resources and the user's data
/// folder.
/// </summary>
public class WICore
{
    private static WICore instance;

    public static WICore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WICore();
            }
            return instance;
        }
    }

    /// <summary>
    /// Random numbers for effects and visual actors only. The battle simulation draws from
    /// LogicalWorld.LogicalRandomNumberGenerator, which replays identically; this one does not.
    /// </summary>
    public static readonly System.Random RandomNumberGenerator = new System.Random();

    #region Logging

    /// <summary>
    /// General messages go to the engine console and to the log file in every build.
    /// </summary>
    public static void GeneralLog(object message)
    {
        Debug.Log(message);
        WILogger.Instance.Write("LOG", message);
    }

    public static void GeneralWarning(object message)
    {
        Debug.LogWarning(message);
        WILogger.Instance.Write("WARNING", message);
    }

    public static void GeneralError(object message)
    {
        Debug.LogError(message);
        WILogger.Instance.Write("ERROR", message);
    }

    public static void GeneralStackTraceLog()
    {
        GeneralLog(Environment.StackTrace);
    }

    /// <summary>
    /// Internal messages are for the developers: they always reach the log file, and the engine
    /// console only when the "debug" setting is on.
    /// </summary>
    public static void InternalLog(object message)
    {
        if (WIConfig.GetConfig().IsDebug())
        {
            Debug.Log(message);
        }
        WILogger.Instance.Write("INTERNAL LOG", message);
    }

    public static void InternalWarning(object message)
    {
        if (WIConfig.GetConfig().IsDebug())
        {
            Debug.LogWarning(message);
        }
        WILogger.Instance.Write("INTERNAL WARNING", message);
    }

    public static void InternalError(object message)
    {
        if (WIConfig.GetConfig().IsDebug())
        {
            Debug.LogError(message);
        }
        WILogger.Instance.Write("INTERNAL ERROR", message);
    }

    #endregion

    #region Coordinates

    /// <summary>
    /// One base cell is one engine unit. Engine X follows S, engine Z follows R and engine Y
    /// (height) follows T, each divided by the base grid scale.
    /// </summary>
    public static Vector3 HundredfoldIntCoordToUnityCoord(HundredfoldIntPosition position)
    {
        float x, y, z;
        HundredfoldIntCoordToUnityCoord(position, out x, out y, out z);
        return new Vector3(x, y, z);
    }

    public static void HundredfoldIntCoordToUnityCoord(HundredfoldIntPosition position, out float x, out float y, out float z)
    {
        x = position.S / (float)LogicalCore.BaseGridScale;
        y = position.T / (float)LogicalCore.BaseGridScale;
        z = position.R / (float)LogicalCore.BaseGridScale;
    }

    /// <summary>
    /// The inverse of HundredfoldIntCoordToUnityCoord, rounded to the nearest fine unit.
    /// </summary>
    public static HundredfoldIntPosition UnityCoordToHundredfoldIntCoord(Vector3 position)
    {
        return new HundredfoldIntPosition(
            (int)Math.Round(position.z * LogicalCore.BaseGridScale),
            (int)Math.Round(position.x * LogicalCore.BaseGridScale),
            (int)Math.Round(position.y * LogicalCore.BaseGridScale));
    }

    public static LogicalCore.DoubledGridPosition UnityCoordToDoubledGrid(Vector3 position)
    {
        return LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(UnityCoordToHundredfoldIntCoord(position));
    }

    #endregion

    #region Random positions for visual actors

    /// <summary>
    /// GetRandomNonBlockingGridWithInRadiusLogically drawn from RandomNumberGenerator: up to 1000
    /// cells of the square around center are tried, and the last one drawn is returned if none is
    /// free.
    /// </summary>
    public static LogicalCore.DoubledGridPosition GetRandomNonBlockingGridWithInRadiusViaSystem(LogicalCore.DoubledGridPosition center, int radius)
    {
        LogicalCore.DoubledGridPosition result = center;
        for (int iter = 1000; iter > 0; --iter)
        {
            result.P = Mathf.Clamp(center.P + RandomNumberGenerator.Next(-radius, radius + 1), LogicalCore.DoubledGridPMin, LogicalCore.DoubledGridPMax);
            result.Q = Mathf.Clamp(center.Q + RandomNumberGenerator.Next(-radius, radius + 1), LogicalCore.DoubledGridQMin, LogicalCore.DoubledGridQMax);
            if (!LogicalNaviGrid.Instance.IsBlockedAt(result.P, result.Q))
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// A random fine position inside the doubled cell, as GetRandomPositionWithinDoubledGridLogically.
    /// </summary>
    public static HundredfoldIntPosition GetRandomPositionWithinDoubledGridViaSystem(LogicalCore.DoubledGridPosition grid)
    {
        HundredfoldIntPosition result = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(grid);
        result.R += RandomNumberGenerator.Next(-LogicalCore.DoubledGridScale / 2, LogicalCore.DoubledGridScale / 2);
        result.S += RandomNumberGenerator.Next(-LogicalCore.DoubledGridScale / 2, LogicalCore.DoubledGridScale / 2);
        return result;
    }

    /// <summary>
    /// A random point along one of the allowed edges of the target's floor space, half a doubled
    /// cell outside it. The target covers width base cells along R and height base cells along S
    /// around its location. With no edge allowed the target's location is returned.
    /// </summary>
    public static HundredfoldIntPosition GetRandomPositionAroundTarget(LogicalUnit target, bool minREdge, bool maxREdge, bool minSEdge, bool maxSEdge)
    {
        HundredfoldIntPosition result = target.Location;

        int edgeCount = (minREdge ? 1 : 0) + (maxREdge ? 1 : 0) + (minSEdge ? 1 : 0) + (maxSEdge ? 1 : 0);
        if (edgeCount == 0)
        {
            return result;
        }

        int halfSizeR = target.width * LogicalCore.BaseGridScale / 2;
        int halfSizeS = target.height * LogicalCore.BaseGridScale / 2;
        int outside = LogicalCore.DoubledGridScale / 2;

        int chosen = RandomNumberGenerator.Next(edgeCount);
        bool[] edges = new bool[] { minREdge, maxREdge, minSEdge, maxSEdge };
        int edge = 0;
        for (; edge < edges.Length; ++edge)
        {
            if (edges[edge] && chosen-- == 0)
            {
                break;
            }
        }

        switch (edge)
        {
            case 0:
            case 1:
                result.R += (edge == 0) ? -(halfSizeR + outside) : (halfSizeR + outside);
                result.S += RandomNumberGenerator.Next(-halfSizeS, halfSizeS + 1);
                break;
            default:
                result.S += (edge == 2) ? -(halfSizeS + outside) : (halfSizeS + outside);
                result.R += RandomNumberGenerator.Next(-halfSizeR, halfSizeR + 1);
                break;
        }

        result.R = Mathf.Clamp(result.R, LogicalCore.HundredfoldIntegerCoordinatesRMin, LogicalCore.HundredfoldIntegerCoordinatesRMax);
        result.S = Mathf.Clamp(result.S, LogicalCore.HundredfoldIntegerCoordinatesSMin, LogicalCore.HundredfoldIntegerCoordinatesSMax);
        return result;
    }

    #endregion

    #region Files

    /// <summary>
    /// Opens a text file shipped with the game (under Resources, named without its extension).
    /// folder, when given, is put in front of path. reader is null when there is no such file.
    /// </summary>
    public static bool GetTextReaderFromAppData(out TextReader reader, string folder, string path)
    {
        reader = null;
        string resourcePath = string.IsNullOrEmpty(folder) ? path : folder.TrimEnd('/') + "/" + path;
        TextAsset asset = Resources.Load<TextAsset>(resourcePath);
        if (asset == null)
        {
            return false;
        }
        reader = new StringReader(asset.text);
        return true;
    }

    /// <summary>
    /// The bytes of a file shipped with the game (under Resources, named without its extension),
    /// or null when there is no such file.
    /// </summary>
    public static byte[] ReadBinaryFileDataFromResource(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            InternalWarning(string.Format("ReadBinaryFileDataFromResource: can't find resource {0}", path));
            return null;
        }
        return asset.bytes;
    }

    /// <summary>
    /// The folder the game may write to; files the game saves live under it.
    /// </summary>
    public static string GetDataFolderPath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Opens a file below the user data folder, creating its folder when the file is written.
    /// Returns null, with a warning, when the file can't be opened.
    /// </summary>
    public static FileStream GetFileStreamFromUserData(string path, FileMode mode, FileAccess access, FileShare share)
    {
        string fullPath = Path.Combine(GetDataFolderPath(), path);
        try
        {
            if ((access & FileAccess.Write) != 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }
            return new FileStream(fullPath, mode, access, share);
        }
        catch (Exception ex)
        {
            GeneralWarning(string.Format("GetFileStreamFromUserData: can't open {0}: {1}", fullPath, ex.Message));
            return null;
        }
    }

    /// <summary>
    /// Packs the data with bzip2 and hands it to the uploader under filename, without asking the
    /// player first.
    /// </summary>
    public void CompressAndUploadSerializedActorData(byte[] data, string filename)
    {
        MemoryStream compressed = new MemoryStream();
        using (BZip2OutputStream bzip2 = new BZip2OutputStream(compressed))
        {
            bzip2.IsStreamOwner = false;
            bzip2.Write(data, 0, data.Length);
        }
        FileUploader.UploadContents(compressed.ToArray(), filename, string.Empty, false);
    }

    #endregion
}
