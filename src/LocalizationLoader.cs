/*
 * Builds the localization string table for one language from up to three sources and passes it to
 * a callback, usually twice. The constructor reads a Resources text asset and a .txt file under
 * XMLStoreClass.getPath(), merges them and calls onComplete at once. It then starts a coroutine on
 * Root that downloads the same name from the URL and calls onComplete again with the downloaded,
 * file and resource tables merged. When sources share a key, the earlier source wins.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;

public class LocalizationLoader
{
	
	private Action<Language, Dictionary<String,String>> onComplete;
	private Language language;
	private String strRes;
	private String strFile;
	private String strURL;
	
	public LocalizationLoader(String resName, String url, Language language, Action<Language, Dictionary<String,String>> onComplete)
	{
		this.onComplete = onComplete;
		this.language = language;
		
		strRes = LoadFromResources( resName );
		strFile = LoadFromFile( XMLStoreClass.getPath() + resName + ".txt" );
		// File entries override resource entries here, and the result is null when both sources
		// are missing.
		Dictionary<String,String> res = ParseSet( new String[] { strFile, strRes } );
		if( onComplete != null )
		{
			onComplete( language, res );
		}

		
		ObjBase.ROOT.GetComponent<Root>().StartCoroutine( IELoadFromUrl( url + resName + ".txt", LoadComplete ) );
		
	}
	
	private String LoadFromResources( String resName )
	{
		TextAsset txtAsset = Resources.Load(resName) as TextAsset;
		
		if (txtAsset != null)
		{
			return txtAsset.ToString();
		}
		return null;
	}
	
	private String LoadFromFile( String fileName )
	{
		if( File.Exists( fileName ) )
		{
			return File.ReadAllText(fileName, Encoding.UTF8);
		}
		return null;
	}
	
	private System.Collections.IEnumerator IELoadFromUrl( String url, Action<String> onComplete )
	{
		WWW www = new WWW( url );
		yield return www;
		
		if( www.error == null )
		{
			Debug.Log("DATA load complete");
			byte[] buff = www.bytes;
			String res = Encoding.UTF8.GetString(buff);
			onComplete( res );
		}
		else
		{
			Debug.Log("DATA Load error: " + www.error );
			// A failed download passes null, which Parse skips, so the second callback still
			// delivers the file and resource entries.
			onComplete( null );
		}
	}

	private void LoadComplete( String str )
	{
		Dictionary<String,String> set = ParseSet( new String[] { str, strFile, strRes } );
		if( onComplete != null ) {
			onComplete( language, set );
		}
	}
	
	/// <summary>
	/// The first non-null table becomes the result, and later tables only add keys it lacks.
	/// </summary>
	private Dictionary<String,String> ParseSet( String[] strs )
	{
		Dictionary<String,String> set = null;
		for( int i=0; i<strs.Length; i++ )
		{
			Dictionary<String,String> res = Parse( strs[i] );
			if( res != null )
			{
				if( set != null )
				{
					foreach( String key in res.Keys )
					{
						if( !set.ContainsKey(key) )
						{
							set.Add( key, res[key] );
						}
					}
				}
				else
				{
					set = res;
				}
			}
		}
		return set;
	}
	
	/// <summary>
	/// Reads entries of the form {key,value}. Characters before the first comma form the key, and
	/// the rest form the value with its leading spaces dropped. For example '{A,  b, c}' gives key
	/// 'A' and value 'b, c', while '{A}' gives a null value. Duplicate keys are logged and the
	/// first value is kept.
	/// </summary>
	private Dictionary<String,String> Parse(String strData)
	{
		if (strData != null) {
			Dictionary<String,String> dict = new Dictionary<String, String>();
			String key = null;
			String val = null;
			
			for( int i=0; i<strData.Length; i ++ )
			{
				if( strData[i] == '{' )
				{
					key = String.Empty;
					val = null;
				}
				else if( strData[i] == '}' && key != null )
				{
					// A '}' outside any braces is skipped.
					if( !dict.ContainsKey( key ) )
					{
						dict.Add( key, val );
					}
					else
					{
						Debug.LogError("dict " + language.ToString() + " already contains key=" + key + " with str=" + dict[key]);
					}
					key = null;
					val = null;
				}
				else if( strData[i] == ',' && val == null && key != null )
				{
					val = String.Empty;
				}
				else if( key != null )
				{
					if( val == null )
					{
						key += strData[i];
					}
					else if ( ! ( val == String.Empty && strData[i] == ' ' ) )
					{
						val += strData[i]; 
					}
				}
			}
			return dict;
		}	
		return null;
	}
}
