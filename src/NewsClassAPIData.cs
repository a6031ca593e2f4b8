/*
 * Serializable news entry with an id, a title, a text and a from/to period, with the period kept
 * as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class NewsClassAPIData
{
	public int news_id;
	public string news_title;
	public string news_text;
	public string period_from;
	public string period_to;
}
