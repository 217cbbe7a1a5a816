/*
 * Loads a campaign's levels from the Resources text asset json/campaign plus its number, building
 * a Level per entry with its obstacles, claw path and bombs. setLevel then copies one level, by
 * 1-based number, into currentLevel. loadCampaign has to run first, because setLevel indexes
 * levels.
 */
using UnityEngine;
using SimpleJSON;

public class CampaignManager {
	public string campaignName;
	public string campaignID;
	public Level currentLevel;
	public Level[] levels;	

	public void loadCampaign(int num) {
		TextAsset textAsset = (TextAsset) Resources.Load("json/campaign"+num, typeof(TextAsset));
		string jsonString = textAsset.text;
		
		JSONNode jsonNode = JSON.Parse(jsonString);
		JSONArray levelsArray = jsonNode["levels"].AsArray;
		levels = new Level[levelsArray.Count];
		
		for(int i = 0;i<levelsArray.Count;i++){
			Level lev = new Level();
			lev.levelID		= levelsArray[i]["levelID"];
			lev.levelNum	= levelsArray[i]["levelNum"].AsInt;
			lev.minMoves	= levelsArray[i]["minMoves"].AsInt;
			lev.maxMoves	= levelsArray[i]["maxMoves"].AsInt;
			lev.time		= levelsArray[i]["time"].AsInt;
			levels[i] = lev;

			JSONArray obs = levelsArray[i]["obstacles"].AsArray;
			lev.obstacles = new Obstacle[obs.Count];
			for(int j = 0;j<obs.Count;j++){
				Obstacle obb = new Obstacle();
				obb.width = obs[j]["width"].AsInt;
				obb.x = obs[j]["x"].AsInt;
				obb.y = obs[j]["y"].AsInt;
				lev.obstacles[j] = obb;
			}
			
			JSONArray clawP = levelsArray[i]["clawPath"].AsArray;
			lev.clawPath = new int[clawP.Count,2];
			lev.clawPathCount = clawP.Count;			
			// This overwrites the JSON time with 5 per claw-path point beyond the first two, so 6
			// points give 20.
			lev.time = (clawP.Count-2)*5;			
			for(int j = 0;j<clawP.Count;j++){
				// Each claw-path entry is a two-element array, stored as column 0 and column 1.
				lev.clawPath[j,0] = clawP[j][0].AsInt;
				lev.clawPath[j,1] = clawP[j][1].AsInt;
			}

			JSONArray bom = levelsArray[i]["bombs"].AsArray;
			lev.bombs = new Bomb[bom.Count];
			for(int j = 0;j<bom.Count;j++){
				Bomb bomb = new Bomb();
				bomb.moves = bom[j]["moves"].AsInt;
				bomb.x = bom[j]["x"].AsInt;
				bomb.y = bom[j]["y"].AsInt;
				lev.bombs[j] = bomb;
			}

		}
		
	}
	
	public void setLevel(int num){
		// num is 1-based, so 0 or anything above levels.Length throws.
		currentLevel = levels[num-1];
		
	}
}
