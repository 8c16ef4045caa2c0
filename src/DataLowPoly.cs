using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DataLowPoly
{
	public string TID;
	
	public int amount;
	
	public Color BgColor;
	public Color PaletteColor;

	public class MidPoint
	{
		public int index;
		public Vector2 targetPos; //좌표
		public Vector2 touchSize; //터치영역
		public Vector2 numberPos; //숫자위치
	}
	
    private List<MidPoint> _midPointList = new List<MidPoint>();
    public List<MidPoint> midPointList {
       get {
           return _midPointList;
       }
   }

	public DataLowPoly()
	{
		
	}
	
	/// <summary>
	/// Appends to the midpoint list without clearing it, so loading twice keeps both sets of
	/// points.
	/// </summary>
	public void Load(string s, JSONNode json)
	{
		TID = s;

        JSONNode jBg = json["bg_color"];
        BgColor = new Color(jBg[0].AsFloat, jBg[1].AsFloat, jBg[2].AsFloat, jBg[3].AsFloat);

        JSONNode jPalette = json["print_color"];
        PaletteColor = new Color(jPalette[0].AsFloat, jPalette[1].AsFloat, jPalette[2].AsFloat, jPalette[3].AsFloat);
        PaletteColor = new Color(1, 1, 1, 0);
        
        JSONNode jDataList = json["data_list"];
        amount = jDataList.Count;
        string key = string.Empty;
        
		for(int i = 0; i < amount; i++)
        {
            key = i + string.Empty;
            // Each entry holds seven numbers: target x,y, touch width,height, number x,y, then the
            // index.
            JSONNode jString = jDataList[i];

			MidPoint mp = new MidPoint();
			mp.targetPos = new Vector2(jString[0].AsFloat, jString[1].AsFloat);
			mp.touchSize = new Vector2(jString[2].AsFloat, jString[3].AsFloat);
			mp.numberPos = new Vector2(jString[4].AsFloat, jString[5].AsFloat);
			// The index comes from the JSON, not the loop position, so list order and index can
			// differ.
			mp.index = jString[6].AsInt;
			_midPointList.Add (mp);
        }
	}
}
