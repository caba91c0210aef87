// Stands in for the Simple Waypoint System asset (SWS): a path whose child transforms are its waypoints, and the registry of paths by name.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        void Awake()
        {
            WaypointManager.Paths[name] = this;
        }

        public int GetWaypointCount()
        {
            return GetPathPoints().Length;
        }

        public Vector3[] GetPathPoints()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Transform t in transform)
            {
                points.Add(t.position);
            }
            return points.ToArray();
        }
    }

    public class WaypointManager : MonoBehaviour
    {
        public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();

        static WaypointManager()
        {
            Engine.Resetting += Paths.Clear;
        }
    }
}
