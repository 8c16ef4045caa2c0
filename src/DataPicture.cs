/*
 * Holds one picture's catalogue entry read from JSON by Load, which also raises the static
 * maxOrder shared by all instances; CompareTo sorts pictures by descending order, then by
 * ascending rank.
 */
using System;
using UnityEngine;
using LitJson;

public class DataPicture : IComparable<DataPicture>
{
    public string TID;

    public int price;
    public int rank;
    public int order;

	public int bg;

	static public int maxOrder = 0;       
    
    private bool _isVip;
    public bool isVip { get { return _isVip; } }

    private bool _isRewardVideo;
    public bool isRewardVideo { get { return _isRewardVideo; } }

    public DataPicture()
    {
            
    }

    /// <summary>
    /// For example, order 5 sorts before order 3, and with equal order, rank 1 sorts before rank 2;
    /// a null other makes this instance compare greater.
    /// </summary>
    public int CompareTo(DataPicture other)
    {
        int result = 1;
        if (other == null) return result;

        if (other.order == order)
        {
	        result = rank.CompareTo(other.rank);
        }
		else
        {
			result = other.order.CompareTo(order);
        }
        
        return result;
    }

    public string Load(int nRank, JSONNode json)
    {
        TID = json["id"];
        
        price = JsonReaderHelper.Int(json["price"]);        

        // A price of 1 marks the picture as VIP and 2 marks it as reward video; any other value
        // sets neither flag.
        if (price == 1)
        {
            _isVip = true;
        }
        else
        if (price == 2)
        {
            _isRewardVideo = true;
        }

        rank = nRank;
        
        order = JsonReaderHelper.Int(json["order"]);
        if (maxOrder < order) maxOrder = order;

		bg = JsonReaderHelper.Int(json["bg"]);        
        
        return TID;
    }
}
