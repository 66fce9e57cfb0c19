/*
 * Keeps analytics events as rows whose IsQueued flag marks them as handed out. GetEvents returns
 * the oldest unflagged rows by Id and flags the same number. DeleteQueuedEvents removes the
 * flagged rows, and ResetQueuedEvents clears the flags so the rows are read again. Every method
 * but InsertAll catches and logs its own failures.
 */
namespace Jalbelio.Analytics
{
    using System.Collections.Generic;

    using UnityEngine;
    using System;

    public class MHAnalyticsTable : DBTableBase, IMHAnalyticsStorage
    {

        public MHAnalyticsTable(DBHelper dbHelper) : base(dbHelper) { }

        public override int GetVersion() {
            return 1;
        }

         public override string GetTableName() {
            // The table name is the schema class name, which matches the literal name in the SQL
            // below.
            return typeof(MHAnalyticsSchema).Name;
        }
  
        public override void AtUpdate(int oldversion) { 
             
        }

        public int InsertAll(List<MHAnalyticsSchema> items) {
            return dbHelper.InsertAll(items);
        }

        public List<MHAnalyticsSchema> GetEvents(int count)
        {
            List<MHAnalyticsSchema> events = null;
            try {
                // count goes straight into LIMIT, e.g. a count of 50 with 20 unqueued rows returns
                // those 20 in Id order.
                events = dbHelper.Query<MHAnalyticsSchema>("SELECT * FROM MHAnalyticsSchema WHERE IsQueued = 0 ORDER BY Id LIMIT " + count);

                if (events != null && events.Count > 0) {
                    // Marks rows by rerunning the same Id-ordered select limited to events.Count,
                    // e.g. 20 read rows set the 20 lowest unqueued Ids to 1.
                    dbHelper.Execute("UPDATE MHAnalyticsSchema SET IsQueued = 1 WHERE Id IN (SELECT Id FROM MHAnalyticsSchema WHERE IsQueued = 0 ORDER BY Id LIMIT " + events.Count + ")");
                }

            } catch (Exception err) {
                Debug.LogError ("Failed to get events! " + err.Message);
                // Rows read but not marked are not handed out, so the next call reads them again.
                events = null;
            }

            // Null when the select or the marking throws; empty list when nothing is waiting.
            return events;
        }

        public void DeleteQueuedEvents() {
            try {
                // Removes every flagged row, including flags left by earlier GetEvents calls.
                dbHelper.Execute("DELETE FROM MHAnalyticsSchema WHERE IsQueued = 1");
            } catch (Exception err) {
                Debug.LogError("Could not execute DeleteQueuedEvents " + err.Message);
            }
        }

        public void ResetQueuedEvents() {
            try {
                // Puts flagged rows back in the unqueued pool so GetEvents returns them again.
                dbHelper.Execute("UPDATE MHAnalyticsSchema SET IsQueued = 0 WHERE IsQueued = 1"); //updated all
            } catch (Exception err) {
                Debug.LogError("Could not execute ResetQueuedEvents " + err.Message);
            }
        }
    }

}
