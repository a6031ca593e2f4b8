/*
 * Builds a resource path for a region by appending its mapped name to a fixed folder.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConvertRegionPath 
{
	public static readonly Dictionary<string, string> regionPath = new Dictionary<string, string>()
	{
		{"北海道","HokkaidoName"},
		{"東北","TohokuName"},
		{"関東","KantoName"},
		{"北陸","HokurikuName"},
		{"中部","ChubuName"},
		{"近畿","KinkiName"},
		{"中国","ChugokuName"},
		{"四国","ShikokuName"},
		{"九州","KyushuName"},
		{"沖縄","OkinawaName"},
	};

	public const string path = "Scenes/Action_Select/Fun/RegionName/";

	public static string GetPath(string region)
    {
        // An unknown region key makes the dictionary indexer throw KeyNotFoundException.
        return path + regionPath[region];
    }
}
