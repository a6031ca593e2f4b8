/*
 * Declares a class with a result flag, an error code and a maintenance end time as text, and an
 * empty WebAPI class.
 */
using Newtonsoft.Json;
using UnityEngine;

public class BaseServerData
{
	public bool result;
	public string err_code;
	public string mente_end_time;
}

public class WebAPI
{

}
