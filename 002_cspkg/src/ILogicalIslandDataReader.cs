/*
 * Both calls take the same island string key and an optional isOrginal flag that defaults to
 * false.
 */
using System;

public interface ILogicalIslandDataReader
{
    bool ReadIslandData(String islandKey, bool isOrginal = false);
    LogicalIslandData GetIsLandData(String islandKey, bool isOrginal = false);
}
