/*
 * Serializable version data, read through BaseResponse.update_version, that carries a store URL
 * string.
 */
using System;
using UnityEngine;

[Serializable]
public class VersionClassAPIData
{
    public string store_url;// ストアのURL
}
