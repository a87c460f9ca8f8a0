/*
 * Adds points to the data source's saved total, but only inside the tournament window. The window
 * opens at startDateTime, start included, and closes durationInMinutes later, end excluded.
 */
using System;
using UnityEngine;

namespace ValtaNo.Tournament
{
    /// <summary>
    /// Found words give tournament points, counted only while the tournament runs.
    /// </summary>
    [CreateAssetMenu(menuName = "Tournament/AddPointsEvent")]
    public class AddPointsEvent : ScriptableObject
    {
        public TournamentDataSourceBase tournamentDataSource;

        public void Raise(Transform origin, int points)
        {
            DateTime start = tournamentDataSource.startDateTime;
            // For example, with 30 minutes, points 29 minutes after the start count, while points
            // at exactly 30 minutes are dropped.
            if (DateTime.Now < start || DateTime.Now >= start.AddMinutes(tournamentDataSource.durationInMinutes))
            {
                return;
            }

            tournamentDataSource.myPoints += points;
            Debug.Log(">>> tournament points +" + points + " from " + origin.name + ", total: " + tournamentDataSource.myPoints);
        }
    }
}
