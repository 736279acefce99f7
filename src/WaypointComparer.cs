using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Obiekt pomocniczy dla kolekcji Listy. Potrzebny do posortowania kolekcji

public class WaypointComparer : IComparer<Waypoint>{

    #region IComparer Members

   

    /// <summary>
    /// Orders waypoints by ascending Index. Equal indexes compare as 0, though SetWaypoint never
    /// lets them coexist.
    /// </summary>
    public int Compare(Waypoint x, Waypoint y)
    {
        if (x.Index < y.Index)
            return -1;

        if (x.Index == y.Index)
            return 0;

        return 1;
    }
    #endregion
}
