/*
 * Pools EdgeData objects. getAEdgeData hands out an idle object, or creates one and registers it
 * in mAllDatas. recycleEdgeData returns every object ever created to the idle list at once, so
 * callers must stop using earlier results after calling it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Plugins.FieldOfView.Scripts
{
    public class EdgeDataCache
    {
        private List<EdgeData> mAllDatas= new List<EdgeData>();
        private List<EdgeData> mInIdleDatas= new List<EdgeData>();

	    public EdgeDataCache()
	    {
	    }

		public EdgeData getAEdgeData()
	    {
            if(mInIdleDatas.Count == 0)
            {
                
			    EdgeData data = new EdgeData();
                mAllDatas.Add(data);
			    return data;
            }
            else 
            {
			    // Takes from the end of the list so the removal shifts no elements; reused objects
			    // keep the field values from their last use.
			    EdgeData data= mInIdleDatas.Last();
			    mInIdleDatas.RemoveAt(mInIdleDatas.Count - 1);
			    return data;
            }

		    
	    }

		public void recycleEdgeData()
	    {
            mInIdleDatas.Clear();
            for(int i = 0; i< mAllDatas.Count; i++)
            {
                mInIdleDatas.Add(mAllDatas[i]);
            }
        }
    }
}
