using UnityEngine;
using System.Collections;

using System.IO;
using System;

using MiniJSON;

using System.Collections.Generic;


//Helper class
class TextureFileInfo
{
	public string m_fileName;
	public Rect m_frame;
}

class TextureAtlasInfo
{
	public string m_atlasName;
	public Vector2 m_size;
	public ArrayList m_files = new ArrayList();
}

public class BackWork : MonoBehaviour 
{
	public string[] atlasJSONs;
	ArrayList m_atlasDatas = new ArrayList();

	void Awake()
	{
		ParseAtlasJSONs();
	}
	
	/// <summary>
	/// Only the first call parses. Later calls return at once because the list is already filled.
	/// </summary>
	public void ParseAtlasJSONs()
	{
		if (m_atlasDatas.Count > 0)
		{
			return;
		}
		//Read all atlas JSON's and write the data in a global array
		for (int atlasIndex = 0; atlasIndex < atlasJSONs.Length; atlasIndex++)
		{
			string dataAsJson = string.Empty;
			
			//Load the file as TextAsset and extract the string
			TextAsset loadedData = (TextAsset)Resources.Load(atlasJSONs[atlasIndex], typeof(TextAsset));
			StringReader reader = loadedData == null ? null : new StringReader(loadedData.text);

			if (reader == null)
			{
				Debug.Log("puzzles.txt not found or not readable");
				return;
			}
			else
			{
				while (true)
				{
					string line = reader.ReadLine();
					if (line == null)
					{
						break;
					}
					// Lines are joined without separators, which JSON whitespace does not need.
					dataAsJson += line;
				}
			}

			TextureAtlasInfo textureAtlasInfo = new TextureAtlasInfo();
			textureAtlasInfo.m_atlasName = atlasJSONs[atlasIndex];

			//Convert the string to JSON. If you used a specific class, you could use any other library and also get a type-safe structure
			IDictionary dataAsObject = Json.Deserialize(dataAsJson) as IDictionary;
			// An atlas that fails to parse is still added, with zero size and no frames.
			if (dataAsObject != null)
			{
				//Get the frames
				IList framesList = dataAsObject["frames"] as IList;
				//Loop trough all frames and get their information
				if (framesList != null)
				{
					for (int i = 0; i < framesList.Count; i++)
					{
						IDictionary frame = (IDictionary)framesList[i];
						TextureFileInfo tfi = new TextureFileInfo();
						tfi.m_fileName = (string)frame["filename"];
						//Get X,Y,W,H. Easier to handle using a Rect structure, if possible
						IDictionary rect = (IDictionary)frame["frame"];
						if (rect != null)
						{
							//Get the values
							long x = (long)rect["x"];
							long y = (long)rect["y"];
							long w = (long)rect["w"];
							long h = (long)rect["h"];
							//Attention, the JSON Y coordinate must be subtracted from the whole Altas heigth if you want to use it
							tfi.m_frame = new Rect(x, y, w, h);
						}

						//Add the current TextureFileInfo to the TextureAtlasInfo File list
						textureAtlasInfo.m_files.Add(tfi);
					}
				}

				//Get the Size of the whole atlas
				IDictionary meta = (IDictionary)dataAsObject["meta"];
				if (meta != null)
				{
					IDictionary size = (IDictionary)meta["size"];
					if (size != null)
					{
						long w = (long)size["w"];
						long h = (long)size["h"];
						textureAtlasInfo.m_size = new Vector2(w, h);
					}
				}
			}

			// Atlases are kept in atlasJSONs order. Lookups return the first name match.
			m_atlasDatas.Add(textureAtlasInfo);
		}
	}



	/// <summary>
	/// Returns Vector2.zero when no atlas has that name.
	/// </summary>
	public Vector2 GetMetaDataFor(string jsonFileName)
	{
		//Returns the size of the specific atlas as Vector2.
		for (int i = 0; i < m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo tai = (TextureAtlasInfo)m_atlasDatas[i];
			if (tai.m_atlasName == jsonFileName)
			{
				return tai.m_size;
			}
		}
		return Vector2.zero;
	}


	/// <summary>
	/// Returns an all-zero rect when the atlas or image name is not found.
	/// </summary>
	public Rect GetRectFor(string imageFileName, string jsonFileName)
	{
		//Returns the frame of a specific file in a specific atlas
		for (int i = 0; i < m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo tai = (TextureAtlasInfo)m_atlasDatas[i];
			if (tai.m_atlasName == jsonFileName)
			{
				for (int j = 0; j < tai.m_files.Count; j++)
				{
					TextureFileInfo textureFileInfo = (TextureFileInfo)tai.m_files[j];
					if (textureFileInfo.m_fileName == imageFileName)
					{
						return textureFileInfo.m_frame;
					}
				}
			}
		}
		return new Rect(0f, 0f, 0f, 0f);
	}
}
