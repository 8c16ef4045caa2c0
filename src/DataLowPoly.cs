/*
 * Fills one picture's colouring data from a parsed JSON node. Load reads the background and
 * palette colours as four-element arrays, then turns each entry of data_list into a MidPoint and
 * appends it to the list exposed by midPointList. Load appends without clearing that list, so each
 * instance should be loaded only once.
 */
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
	
	public void Load(string TID, JSONNode json)
	{
		this.TID = TID;

        JSONNode jBg = json["bg_color"];
        // Each colour is a JSON array read in the order red, green, blue, alpha.
        BgColor = new Color(jBg[0].AsFloat, jBg[1].AsFloat, jBg[2].AsFloat, jBg[3].AsFloat);

        JSONNode jPalette = json["print_color"];
        PaletteColor = new Color(jPalette[0].AsFloat, jPalette[1].AsFloat, jPalette[2].AsFloat, jPalette[3].AsFloat);
        PaletteColor = new Color(1, 1, 1, 0);
        
        JSONNode jDataList = json["data_list"];
        amount = jDataList.Count;
        
		for(int i = 0; i < amount; i++)
        {
            JSONNode jPoint = jDataList[i];

			MidPoint mp = new MidPoint();
			mp.targetPos = new Vector2(jPoint[0].AsFloat, jPoint[1].AsFloat);
			mp.touchSize = new Vector2(jPoint[2].AsFloat, jPoint[3].AsFloat);
			mp.numberPos = new Vector2(jPoint[4].AsFloat, jPoint[5].AsFloat);
			// The index comes from the seventh element of the entry, not from the loop counter i.
			mp.index = jPoint[6].AsInt;
			_midPointList.Add (mp);
        }
	}
}
