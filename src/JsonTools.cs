/*
 * Builds and splits two-element JSON arrays of the form ["name", body] using LitJson and plain
 * string operations.
 */
using UnityEngine;
using LitJson;

public static class JsonTools  {

	public static string JsonDataToJson( string funcName, JsonData funcValue )
	{
		JsonData outData = new JsonData();
		outData.Add( funcName );
		outData.Add( funcValue );
		return JsonMapper.ToJson(outData);
	}

	public static string StrToJson( string funcName, string funcValue )
	{
		// funcValue is inserted as it is, so it must already be valid JSON text.
		return "[\""+funcName+"\","+funcValue+"]";
	}

	public static JsonData JsonToJsonData( string json )
	{
		return JsonMapper.ToObject(json);
	}

	public static string GetFuncName( string json )
	{
		return json.Split('\"')[1];
	}

	public static string GetFuncBody( string json )
	{
		int firstMarkIndex = json.IndexOf('{');
		int lastMarkIndex = json.Length - 1;
		// Returns the text from the first '{' up to but not including the last character, so
		// ["move",{"x":1}] gives {"x":1}. With no '{' the start index is -1 and Substring throws.
		return json.Substring(firstMarkIndex, lastMarkIndex-firstMarkIndex);
	}
}
