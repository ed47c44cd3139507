/*
 * Plain value structs hold ranking rows, mission progress, store products and entries for other
 * games. Being structs, they are copied on assignment, so changing a copy never changes the stored
 * value.
 */
using UnityEngine;

using StaticData;

namespace GameDefine
{
    public struct iRank
    {        
        public int Point;
        public int Rank;
        public string UserName;
    };

	public struct iMission
	{
        public int idnr;
        public int isNew;   // 0:이미 받았음, 1:신규.
        public int progress;
        public int clearstage;
        public int typeNum;
	}

    public struct iProduct
    {
        public string idnr;
        public string name;
        public double cost;
    }

    public struct iGameMoreInfo
    {
        public string AppID;
        public string ImageURL;
        public string Title;
    }
}
