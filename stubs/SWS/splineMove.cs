// Stands in for the Simple Waypoint System asset (SWS): splineMove walks its object along a path's waypoints at `speed` units a second, as one linear tween, firing one event a waypoint.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum RotationType { none, all }

        public PathManager pathContainer;
        public float speed;
        /// <summary>
        /// moveToPath is never read: the object is placed straight on the start waypoint, while in
        /// SWS it can first travel there.
        /// </summary>
        public bool moveToPath;
        public RotationType waypointRotation;
        /// <summary>
        /// pathMode, waypointRotation and lockRotation are never read, so the object's rotation is
        /// never changed; in SWS they steer how it turns along the path.
        /// </summary>
        public PathMode pathMode;
        public AxisConstraint lockRotation;
        public List<UnityEvent> events = new List<UnityEvent>();
        public int currentPoint;
        public int startPoint;
        public Tweener tween;

        Vector3[] points;
        float[] distances;
        int first;
        int nextPoint;
        float pauseTime;

        public void SetPath(PathManager path)
        {
            pathContainer = path;
            events.Clear();
            for (int i = 0; i < path.GetWaypointCount(); i++)
            {
                events.Add(new UnityEvent());
            }
            StartMove();
        }

        public void StartMove()
        {
            Stop();
            points = pathContainer.GetPathPoints();
            first = nextPoint = startPoint;
            startPoint = 0;
            distances = new float[points.Length];
            for (int i = first + 1; i < points.Length; i++)
            {
                distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            transform.position = points[first];
            float length = distances[points.Length - 1];
            tween = DOTween.To(() => 0f, Move, length, length / speed).SetEase(Ease.Linear);
        }

        public void Stop()
        {
            if (tween != null)
            {
                tween.Kill();
            }
            pauseTime = 0;
        }

        public void Pause(float seconds)
        {
            if (tween != null)
            {
                tween.paused = true;
            }
            pauseTime = seconds;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
            if (tween != null && !tween.done && tween.duration > 0)
            {
                float scale = distances[points.Length - 1] / value / tween.duration;
                tween.elapsed *= scale;
                tween.duration *= scale;
            }
        }

        void Update()
        {
            if (pauseTime > 0 && (pauseTime -= Time.deltaTime) <= 0)
            {
                tween.paused = false;
            }
        }

        void Move(float distance)
        {
            Tweener current = tween;
            int i = first;
            while (i < points.Length - 1 && distances[i + 1] <= distance)
            {
                i++;
            }
            transform.position = i == points.Length - 1 ? points[i] : points[i] + (points[i + 1] - points[i]) * ((distance - distances[i]) / (distances[i + 1] - distances[i]));
            while (nextPoint <= i)
            {
                currentPoint = nextPoint++;
                events[currentPoint].Invoke();
                if (tween != current || current.done || current.paused)
                {
                    return;
                }
            }
        }
    }
}
