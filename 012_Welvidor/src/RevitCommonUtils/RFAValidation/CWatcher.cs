/*
 * Measures how long named steps take and writes the timings to a log file. Each CWatcher wraps a
 * Stopwatch together with the family type, model and operation it is timing and a count of
 * processed items; endTimeLog turns one timed span into text lines kept in its result list.
 * CWatchersManager is one shared instance holding watchers keyed by name, and its watch calls do
 * nothing and return false until enableWatchers is called. A caller starts a named watch, counts
 * items or pauses and resumes it, ends it with stopWatch or
 * incrementNumberOfProcessedItemsAndStopWatch, and finally calls writeWatchResults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace Welvidor.RevitCommonUtils.RFAValidation
{

/// <summary>
/// Performance watching stop watch for one process item
/// </summary>
public class CWatcher : IComparable, IDisposable
    {
#region Implementation of IComparable
        /// <summary>
        /// Orders watchers by elapsedMilliseconds from largest to smallest, so List.Sort puts the
        /// slowest first. Example: 500 ms compared with 200 ms returns -1. A null or non-CWatcher
        /// argument also returns -1.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            int result;
            CWatcher watcher = null;
            watcher = obj as CWatcher;
			
            if (watcher == null)
                result = -1;
            else if (elapsedMilliseconds > watcher.elapsedMilliseconds)
                result = -1;
            else if (elapsedMilliseconds < watcher.elapsedMilliseconds)
                result = 1;
            else
                result = 0;

            return result;
        }
#endregion

#region Destructor

/// <summary>
/// Stops the stopwatch only if it is running; Dispose uses it so that a disposed watcher no longer
/// accumulates time.
/// </summary>
private void stopRunningWatch()
{
    if (m_stopWatch.IsRunning)
    {
        m_stopWatch.Stop();
    }
}
#endregion

    #region members
    private string m_familyTypeName;
    private string m_modelName;
    private string m_currentOperation;
    /// <summary>
    /// Items counted in the current timed span; startTimeLog moves this count into
    /// m_nItemsPerFamily and sets it back to zero.
    /// </summary>
    private int m_nItemsPerTimeSlot;
    private int m_nItemsPerFamily;

    /// <summary>
    /// Both elapsed fields are updated only by endTimeLog, so stop, pause and reset leave them at
    /// their last recorded values.
    /// </summary>
    private System.TimeSpan m_elapsedTime;
    private long m_elapsedMilliseconds;

    private string m_name;
    /// <summary>
    /// Text lines from every endTimeLog call that had counted items, in call order; nothing in this
    /// class clears the list.
    /// </summary>
    private List<string> m_result;
    private Stopwatch m_stopWatch;
	#endregion


        #region static properties
        /// <summary>
        /// This and the following static properties return fixed texts. The names are used as watch
        /// and operation names, and the manager compares currentOperation against them, so changing
        /// a text changes which watchers are matched in the report.
        /// </summary>
        public static string notApplicable
        {
            get
            {
                string val = "N/A";
                return val;
            }
        }

        /// Watcher names

        public static string addDimensionsToReferencePlanes
        {
            get
            {
                string val = "Add Dimensions to Reference Planes";
                return val;
            }
        }

        public static string addFamilyType
        {
     		get
            {
                string val = "Add Family Type";
                return val;
            }
        }

        public static string addFirstFamilyType
        {
     		get
            {
                string val = "Add First Family Type";
                return val;
            }
        }

        public static string addParameters
        {
		get
            {
                string val = "Add Parameters";
                return val;
            }
        }

        public static string addParameterFormulas
        {
		get
            {
                string val = "Add Parameter Formulas";
                return val;
            }
        }

        public static string addReferencePlanes
        {
     		get
            {
                string val = "Add Reference Planes";
                return val;
            }
        }

        public static string createFamily
        {
		get
            {
                string val = "Create Family";
                return val;
            }
 	}

        public static string createLevelBasedFamily
        {
     		get
            {
                string val = "Create Level Based Family";
                return val;
            }
        }

        public static string createFaceBasedFamily
        {
     		get
            {
                string val = "Create Face Based Family";
                return val;
            }
        }

        public static string createLinearArrays
        {
     		get
            {
                string val = "Create Linear Arrays";
                return val;
            }
        }

        public static string createNestedFamilyInstances
        {
     		get
            {
                string val = "Create Nested Family Instances";
                return val;
            }
        }

        public static string createRadialArrays
        {
     		get
            {
                string val = "Create Radial Arrays";
                return val;
            }
        }

        public static string createSolids
        {
		get
            {
                string val = "Create Solids";
                return val;
            }
        }

        public static string createSolid
        {
     		get
            {
                string val = "Create Solid";
                return val;
            }
        }

        public static string loadFamily
        {
		get
            {
                string val = "Load Nested Family";
                return val;
            }
        }

        public static string mainFamilyGeometryCreation
        {
		get
            {
                string val = "Main Family, Geometry Creation";
                return val;
            }
        }

        public static string setFamilyTypeParameters
        {
     		get
            {
                string val = "Set Family Type Parameters";
                return val;
            }
        }

        public static string setParamsFromQmdRfa
        {
		get
            {
                string val = "Set Family Type Parameters from QMD to RFA";
                return val;
            }
        }

        #endregion static properties

        #region Instance methods

        /// <summary>
        /// A new watcher is not running and has zero item counts.
        /// </summary>
        public CWatcher(string name)
        {
            m_name = name;
            m_stopWatch = new Stopwatch();
            m_result = new List<string>();
            nItemsPerFamily = 0;
            nItemsPerTimeSlot = 0;
        }

        /// <summary>
        /// Stores the context for the span, folds the previous span's item count into
        /// nItemsPerFamily and starts the stopwatch without resetting it. Elapsed time therefore
        /// accumulates over successive spans: a 2 s span followed by a 3 s span is logged as 5 s at
        /// the second endTimeLog, unless resetTimeLog runs in between. Always returns true.
        /// </summary>
        public bool startTimeLog(string familyTypeNameIn, string modelNameIn, string currentOperationIn)
	{
		
            // Log the Measurements
            familyTypeName = familyTypeNameIn;
            modelName = modelNameIn;
            currentOperation = currentOperationIn;

            // If ItemsPerTimeSlot is 0 -> Was not counted
            nItemsPerFamily = nItemsPerFamily + nItemsPerTimeSlot;
            // Example: counts of 4 and then 3 in two spans leave nItemsPerFamily at 7 once the
            // third span starts.
            nItemsPerTimeSlot = 0;

            m_stopWatch.Start();

            return true;
        }

        /// <summary>
        /// Stops the stopwatch, records its total elapsed time in elapsedTime and
        /// elapsedMilliseconds, and formats that time as hours, minutes, seconds and milliseconds.
        /// Always returns true.
        /// </summary>
        public bool endTimeLog()
	{
		
            string point = null;
            m_stopWatch.Stop();
		System.TimeSpan timeSpan = m_stopWatch.Elapsed;
            elapsedTime = timeSpan;
            elapsedMilliseconds = m_stopWatch.ElapsedMilliseconds;
		object[] values = new object[4];
            values[0] = timeSpan.Hours;
            values[1] = timeSpan.Minutes;
            values[2] = timeSpan.Seconds;
            values[3] = timeSpan.Milliseconds;
		
			// Milliseconds are padded to four digits, so 1 h 2 min 3 s 45 ms becomes
			// "01:02:03.0045".
			point = string.Format("{0:00}:{1:00}:{2:00}.{3:0000}", values);
		
            // A span with no counted items still updates the elapsed values but adds no lines, so
            // it never appears in the report.
            if (nItemsPerTimeSlot > 0)
            {
			m_result.Add("Family Size: " + familyTypeName);
			m_result.Add("Model: " + modelName);
			m_result.Add("Operation: " + currentOperation);
			m_result.Add("Time used [hh:mm:ss.ms]: " + point);
			int value = nItemsPerTimeSlot;
			m_result.Add("Number Of Items Processed: " + value.ToString());
                // The empty line separates one block from the next in the log.
                m_result.Add("");
            }
		
            return true;
        }


        /// <summary>
        /// stopTimeLog and pauseTimeLog both only stop the stopwatch; neither updates the elapsed
        /// fields nor writes lines.
        /// </summary>
        public bool stopTimeLog()
        {
            m_stopWatch.Stop();

            return true;
        }

        /// <summary>
        /// Zeroes and stops the stopwatch; the item counts, elapsed fields and result lines are
        /// kept.
        /// </summary>
        public bool resetTimeLog()
        {
            m_stopWatch.Reset();

            return true;
        }

        public bool pauseTimeLog()
        {
            m_stopWatch.Stop();

            return true;
        }

        /// <summary>
        /// Continues from the time already on the stopwatch instead of starting over.
        /// </summary>
        public bool resumeTimeLog()
        {
            m_stopWatch.Start();

            return true;
        }

        #endregion Instance methods

        #region Properties

        /// <summary>
        /// Returns the internal list itself, so callers see later additions and can change its
        /// contents.
        /// </summary>
        public List<string> result
        {
            get
            {
                List<string> val;
                val = m_result;
                return val;
            }
        }

        public string familyTypeName
        {
            get
            {
                string val;
                val = m_familyTypeName;
                return val;
            }
            set
            {
                m_familyTypeName = value;
            }
        }

        public string modelName
        {
            get
            {
                string val;
                val = m_modelName;
                return val;
            }
            set
            {
                m_modelName = value;
            }
        }

        public string currentOperation
        {
            get
            {
                string val;
                val = m_currentOperation;
                return val;
            }
            set
            {
                m_currentOperation = value;
            }
        }


        /// <summary>
        /// The manager raises this for each processed item, and endTimeLog reads it to decide
        /// whether to log the span.
        /// </summary>
        public int nItemsPerTimeSlot
        {
            get
            {
                int val;
                val = m_nItemsPerTimeSlot;
                return val;
            }

            set
            {
                m_nItemsPerTimeSlot = value;
            }
        }

        public int nItemsPerFamily
        {
            get
            {
                int val;
                val = m_nItemsPerFamily;
                return val;
            }

            set
            {
                m_nItemsPerFamily = value;
            }
        }

        public TimeSpan elapsedTime
        {
            get
            {
                TimeSpan val;
                val = m_elapsedTime;
                return val;
            }

            set
            {
                m_elapsedTime = value;
            }
        }


        public long elapsedMilliseconds
        {
            get
            {
                long val;
                val = m_elapsedMilliseconds;
                return val;
            }

            set
            {
                m_elapsedMilliseconds = value;
            }
        }

        #endregion Properties

    #region Implementation of IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                {
                // free managed resources
                    stopRunningWatch();
                }
        }
		
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    #endregion  Implementation of IDisposable
}

    /// <summary>
    /// Collection of watches for performance measurement
    ///
    /// Note: This is a singleton.
    /// </summary>
    public class CWatchersManager : IDisposable
    {
#region members

        /// <summary>
        /// Created by the first call to instance() and reused afterwards; Dispose empties it but
        /// does not remove it.
        /// </summary>
        private static CWatchersManager m_instance;

#endregion

#region Instance members
    /// <summary>
    /// False by default; while false, every watch operation on the manager returns false without
    /// doing anything.
    /// </summary>
    private bool m_watchersEnabled;
    /// <summary>
    /// Holds one watcher per name; a name stays taken until resetWatchers or Dispose empties the
    /// set.
    /// </summary>
    private Dictionary<string, CWatcher> m_watchSet;
#endregion

#region Destructor
        /// <summary>
        /// Drops all watchers without resetting their stopwatches and switches the manager off, so
        /// instance() afterwards returns this emptied, disabled object.
        /// </summary>
        private void clearWatchers()
        {
            m_watchSet.Clear();
            m_watchersEnabled = false;
        }
        #endregion

#region static methods

        public static CWatchersManager instance()
        {
            if (m_instance == null)
            {
                m_instance = new CWatchersManager();
            }
            CWatchersManager val2;
            val2 = m_instance;
            return val2;
        }
#endregion
        public bool enableWatchers()
        {
            m_watchersEnabled = true;
            return true;
        }

        /// <summary>
        /// Disabling keeps the registered watchers and their lines; enabling again makes them
        /// usable.
        /// </summary>
        public bool disableWatchers()
        {
            m_watchersEnabled = false;
            return true;
        }

        /// <summary>
        /// Returns false when watchers are disabled, when the name is null or empty, or when a
        /// watch with that name already exists. An existing watch is not restarted here;
        /// resumeWatch continues it instead.
        /// </summary>
        public bool addAndStartWatch(string watchName, string familyTypeName, string modelName, string operationName)
	{
		
            // initiailize
            CWatcher currentWatch = null;
		currentWatch = null;
		
            if (m_watchersEnabled)
            {
			currentWatch = addWatch(watchName);
			
                if (currentWatch != null)
                {
				currentWatch.startTimeLog(familyTypeName, modelName, operationName);
				return true;
                }
            }
		return false;
        }

        /// <summary>
        /// Increment the count of syncronized items in the Watch names 'watchName'
        /// </summary>
        public bool incrementNumberOfProcessedItems(string watchName)
	{
		
            // Adds one to the current span's count; the count only shows in the log when a later
            // endTimeLog runs on this watch.
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				int val = currentWatch.nItemsPerTimeSlot;
				val += 1;
				currentWatch.nItemsPerTimeSlot = val;
			return true;
                }
            }
		return false;
        }

        /// <summary>
        /// Increment the count of syncronized items in the Watch names 'watchName' and stop the watch
        /// </summary>
        public bool incrementNumberOfProcessedItemsAndStopWatch(string watchName)
	{
		
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				// Sets the span's count to exactly 1, replacing earlier increments, which makes
				// endTimeLog write a block for this span.
				currentWatch.nItemsPerTimeSlot = 1;
				currentWatch.endTimeLog();
			return true;
                }
            }
		return false;
        }

        public bool stopWatch(string watchName)
	{
		
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				// Ends the span; its block is written only if items were counted since
				// startTimeLog.
				currentWatch.endTimeLog();
			return true;
                }
            }
		return false;
        }

        public bool resetWatch(string watchName)
	{
		
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				// Only the stopwatch is zeroed; the watch stays registered and keeps its result
				// lines.
				currentWatch.resetTimeLog();
			return true;
                }
            }
		return false;
        }

        public bool pauseWatch(string watchName)
	{
		
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				// Pausing leaves the elapsed fields unchanged; resumeWatch continues adding to the
				// same stopwatch.
				currentWatch.pauseTimeLog();
			return true;
                }
            }
		return false;
        }

        public bool resumeWatch(string watchName)
        {
		
            if (m_watchersEnabled && !string.IsNullOrEmpty(watchName) && m_watchSet.ContainsKey(watchName))
            {
			CWatcher currentWatch = m_watchSet[watchName] as CWatcher;
			
                if (currentWatch != null)
                {
				currentWatch.resumeTimeLog();
			return true;
                }
            }
		return false;
        }

        /// <summary>
        /// Reset all watchers
        /// </summary>
        public bool resetWatchers()
        {
		
            if (m_watchersEnabled)
            {
			// reset zeroes every stopwatch and then removes all watchers. This discards their
			// result lines and frees their names for addAndStartWatch.
			reset();
                return true;
            }
		return false;
        }

        /// <summary>
        /// Write watcher results to a performance log file in the given target folder
        /// </summary>
        public bool writeWatchResults(string targetFolder, string productId, string QmodelId, ref string resultMessage)
	{
		
            // resultMessage is set to empty only when watchers are enabled. On a disabled manager
            // or a write failure, it explains why and false is returned.
            var success = true;
            List<CWatcher> results = null;
		
            var writer = null as StreamWriter;
            if (m_watchersEnabled)
            {
                resultMessage = "";
                // Copies the watchers into a list and sorts it with CWatcher.CompareTo, so the
                // longest recorded durations come first in both report sections.
                results = new List<CWatcher>(m_watchSet.Values as IEnumerable<CWatcher>);
                results.Sort();

                // Six-digit hhmmss tag for the file name; it stays "000000" when no watcher's
                // current operation equals addFirstFamilyType.
                string startTime = "000000";
			
			//Stop All Watches.
                CWatcher currentWatch = null;
			foreach (CWatcher loopTo in results)
                {
				currentWatch = loopTo;
				// Stopping here does not refresh elapsedTime, so the start tag below uses the
				// value from that watcher's last endTimeLog. If several watchers match, the last
				// one in sorted order wins.
				currentWatch.stopTimeLog();
			
                    // Get the start time
                    // comparison made to avoid a magic string
                    if (currentWatch.currentOperation == CWatcher.addFirstFamilyType)
                    {
				TimeSpan ts = currentWatch.elapsedTime;
				// Example: an elapsed time of 1 h 2 min 3 s gives "010203".
				startTime = string.Format("{0:00}{1:00}{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                    }
                }

                // productId is passed by reference, and whatever value it holds afterwards goes
                // into the file name.
                StaticUtils.RemoveIllegalRfaCharacters(ref productId);
		
                // Example: start tag "010203" and product id "P100" give
                // "RfaTime_010203_P100.log".
                string resultFileName = "RfaTime_" + startTime + "_" + productId + ".log";
		
                string resultFilePath = targetFolder + "\\" + resultFileName;
		
                FileStream stream = null;

                try
                {
                    // FileMode.Create replaces an existing file of the same name.
                    stream = new FileStream(resultFilePath, System.IO.FileMode.Create);
                    writer = new StreamWriter(stream as Stream);
			
			// Write report for product developers
			
                    //=====================================================================
                    //                    RFA TIME REPORT FOR PRODUCT DATA MODELING
                    //=====================================================================

                    // The duration of the following operations should be logged in the report:
                    //
                    // *createLinearArrays
                    // *createRadialArrays
                    // *createSolids
                    // *createSolid
                    // *addRefrencePlanes
                    // *addParameters
                    // *createNestedFamilyInstances

                    writePdmResults(results, ref writer);
			
			// Write report for Rfatool developers
			
                    //=====================================================================
                    //                     RFA TIME REPORT FOR RFATOOL DEVELOPERS
                    //=====================================================================

                    writeDevResults(results, ref writer);
                }
                catch (Exception ex)
                {
				// Any exception from opening or writing the file becomes a false return and a
				// message naming the file.
				success = false;
				
				resultMessage = "Writing to performance log file " + resultFileName + " failed: " + ex.Message;
                }
                finally
                {
                    if (writer != null)
                    {
                        // Closing the writer flushes its buffered text and closes the FileStream
                        // under it.
                        writer.Close();
                    }
                }
            }
            else
            {
			success = false;
			resultMessage = "Writing to performance log file is skipped due to performance watchers being disabled.";
            }
		return success;
        }

        #region Private methods
        /// <summary>
        /// The constructor is private so instances come only from instance(); watchers start
        /// disabled.
        /// </summary>
        private CWatchersManager()
        {
            m_watchersEnabled = false;
            m_watchSet = new Dictionary<string, CWatcher>();
        }

        private bool reset()
        {
            List<CWatcher> watchers = null;
		
            watchers = new List<CWatcher>(m_watchSet.Values as IEnumerable<CWatcher>);
		
            foreach (CWatcher watcher in watchers)
            {
                watcher.resetTimeLog();
            }
            m_watchSet.Clear();
            return true;
        }

        /// <summary>
        /// Returns the new watcher, or null when the name is null, empty or already registered; an
        /// existing watcher is never replaced.
        /// </summary>
        private CWatcher addWatch(string name)
	{
		
		CWatcher val;
            if (!string.IsNullOrEmpty(name) && !m_watchSet.ContainsKey(name))
            {
                m_watchSet.Add(name, new CWatcher(name));
			val = m_watchSet[name] as CWatcher;
            }
            else
            {
			val = null;
		}
		
            return val;
        }

        /// <summary>
        /// Output the watcher results to a writer
        /// </summary>
        private bool writePdmResults(List<CWatcher> watchers, ref StreamWriter writer)
        {
            // Only watchers whose current operation is one of these names are reported in this
            // section.
            string[] namesArray = { CWatcher.createLinearArrays,
                                    CWatcher.createRadialArrays,
                                    CWatcher.createSolids,
                                    CWatcher.createSolid,
                                    CWatcher.addReferencePlanes,
                                    CWatcher.addParameters,
                                    CWatcher.createNestedFamilyInstances
                                      };

            List<string> nameArrayList = new List<string>(namesArray);
		CWatcher watcher = null;
		string result = null;
            writer.WriteLine("======================================================================");
            writer.WriteLine("RFA TIME REPORT FOR PRODUCT DATA MODELING");
            writer.WriteLine("======================================================================");
            writer.WriteLine("");

            foreach (CWatcher loopTo in watchers)
            {
                watcher = loopTo;
			
                // currentOperation holds the operation from the latest startTimeLog. All of a
                // watcher's lines are therefore included or left out according to that last
                // operation, even lines from earlier spans that had other operations.
                if (nameArrayList.Contains(watcher.currentOperation))
                {
                    foreach (string loopTo1 in watcher.result)
                    {
				result = loopTo1;
				writer.WriteLine(result);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the lines of every watcher, so blocks already written in the product data section
        /// appear again here.
        /// </summary>
        private bool writeDevResults(List<CWatcher> watchers, ref StreamWriter writer)
        {
            string entry = null;
            CWatcher watcher = null;
		watcher = null;
            writer.WriteLine("======================================================================");
            writer.WriteLine("RFA TIME REPORT FOR RFATOOL DEVELOPERS");
            writer.WriteLine("======================================================================");
            writer.WriteLine("");

            foreach (CWatcher loopTo in watchers)
            {
                watcher = loopTo;
			
                foreach (string loopTo1 in watcher.result)
                {
                    entry = loopTo1;
                    writer.WriteLine(entry);
                }
            }
            return true;
        }
		#endregion Private methods
    #region Implementation of IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                {
                // free managed resources
                    clearWatchers();
                }
        }
		
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    #endregion  Implementation of IDisposable
    }
}
