/*
 * Loads and caches scene descriptions by id. GetSceneData checks the dictionary first; on a miss
 * it fetches the text stored under "s_" plus the id from ConfigManager, parses it with Decode and
 * caches the result. Assigning sceneId loads that scene at once and makes it currentScene. The
 * static ids give fixed map numbers for the fight modes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneDataManager : Singleton<SceneDataManager>
{
	public static uint NEW_PLAYER_FIGHT_MAP = 2u;
	public static uint NORMAL_FIGHT_MAP=4u;
	//TeamFightStart
	public static uint TEAM_FIGHT_MAP = 6u;
	//IndividualQualifying
	public static uint INDIVIDUAL_QUALIFYING_MAP = 3u;
	//PrivateRoom
	public static uint PRIVATE_ROOM_MAP = 8u;
	

	Dictionary<uint, SceneDataModel> sceneInfos;
	
	public SceneDataManager()
	{
        sceneInfos = new Dictionary<uint, SceneDataModel>();
	}

	public SceneDataModel GetSceneData(uint sceneId)
	{
		SceneDataModel data = null;
        sceneInfos.TryGetValue(sceneId,out data);
		// Decode always returns an object, so the stored entry is found on every later call for
		// the same id.
		if (data == null)
		{
			// Example: scene 4 reads the text stored under "s_4".
			string str = ConfigManager.Instance.GetText("s_" + sceneId,true);
            data = Decode(str);	

            data.sceneId = sceneId;
            sceneInfos[sceneId] = data;
        }
		return data;
	}

	public SceneDataModel Decode(string text)
	{
		SceneDataModel datamodel = new SceneDataModel();
		Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
		parser.LoadXml(text);
		System.Security.SecurityElement se = parser.ToXml();
		// If there is no root element, an empty model with a null name is returned and cached.
		if(se != null)
		{
            //地图名称, 地图接口为这个,不要贸然修改
			datamodel.sceneName= se.Attribute("sceneName");
			if(se.Attributes.ContainsKey("cameraName"))
			{
				datamodel.cameraName = se.Attribute("cameraName");
			}
			//AStar偏移量
			if(se.Attributes.ContainsKey("astarOffsetX"))
			{
				datamodel.MAP_OFFSET_X= float.Parse(se.Attribute("astarOffsetX"));
			}
			//AStar偏移量
			if(se.Attributes.ContainsKey("astarOffsetZ"))
			{
				datamodel.MAP_OFFSET_Z = float.Parse(se.Attribute("astarOffsetZ"));
			}

			// Only child elements tagged Area are read; other tags are ignored.
			int nNumChlid = se.Children.Count;
			for (int i = 0; i < nNumChlid ; i++ )
			{
				System.Security.SecurityElement element= se.Children[i] as System.Security.SecurityElement;
				if(element.Tag=="Area")
				{
					SceneAreaModel area = new SceneAreaModel();
					XMLSerializeUtil.WriteToObject(area, element);
					datamodel.areas.Add(area);
				}
			}
		}
		return datamodel;
	}

	public int currentFightType
	{
		get { return _currentFightType; }
		set { _currentFightType = value; }
	}

	private int _currentFightType;

	
    SceneDataModel _currentScene;
    public SceneDataModel currentScene { get { return _currentScene; } }

    uint _sceneId;
    /// <summary>
    /// Setting the id is how currentScene changes; setting the same id again just returns the
    /// cached model.
    /// </summary>
    public uint sceneId { get { return _sceneId; } set { _sceneId = value;  _currentScene = GetSceneData(_sceneId);  } }

}
