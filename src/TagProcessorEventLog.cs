using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using MELSALIO.DataAcquisition.Udf.Plugins;

namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    public class TagProcessorEventLog : TagProcessor
    {
        #region Constants
        // Generic Modbus Protocol Addresses
        private const int IFL12EventEntryType = 12;
        private const ushort EventHeaderAddress = 19996;
        private const ushort EventRecordStartAddress = 20002;
        private const ushort StatusStartAddress = 1112;
        private const ushort StatusEndAddress = 1134;
        private const ushort ResistanceStartAddress = 10000;
        private const ushort ResistanceEndAddress = 10023;

        // Handles
        private const int StatusStartHandle = 137363457;
        private const int CauseLabelStartHandle = 179306752;

        // Others
        private const int RecordLength = 12;
        private const int DefaultEventReadRequest = 60;
        private const int NumberOfRecordsInBlock = 10;
        private const ushort HistorySize = 240;
        private const ushort MaxEntryNumber = 65535;
        private const ushort UnknownHandle = 30000;

        // Status and Cause values
        enum AlarmStatus : uint
        {
            NOALARM = 0,
            ACTIVEALARM = 1,
            ACTIVEPREALARM = 0x2,
            TRANSIENTALARM = 0x4,
            ALARMACKNOWLEDGED = 0x8,
            RESERVED1 = 0x10,
            RESERVED2 = 0x20,
            RESERVED3 = 0x40,
            RESERVED4 = 0x80,
            FIRSTMEASUREMENT = 0x100,
            RESERVED5 = 0x200,
            RESERVED6 = 0x400,
            RESERVED7 = 0x800,
            SELFTEST = 0x1000,
            COMMISSIONING = 0x2000,
            RESERVED8 = 0x4000,
            UNCOMMISSIONED = 0x8000,
            LOCATINGSIGNALUNAVAILABLE = 0x10000,
            OVERLIMITCAPACITANCE = 0x20000,
            RESERVED9 = 0x40000,
            RESERVED10 = 0x80000,
            RESERVED11 = 0x100000,
            TOROIDDISCONNECT = 0x200000,
            RESERVED12 = 0x400000,
            RESERVED13 = 0x800000,
            DEVICEERROR = 0x01000000,
            CHANNELERROR = 0x02000000,
            RESERVED14 = 0x04000000,
            RESERVED15 = 0x08000000,
            RESERVED16 = 0x10000000,
            RESERVED17 = 0x20000000,
            RESERVED18 = 0x40000000,
            POWERDOWN = 0x80000000
        }
        #endregion

        #region Variable
        /// <summary>
        /// Represents the last position that has been stored in cookies.
        /// It stores in high order(17-32)bits of cookie value.
        /// When plugin ask device to read data then it loads from high 16 bit then starts reading from that postion.
        /// </summary>
        private ulong _lastKnownRecordCookie = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Represents first entry number from device.
        /// </summary>
        public UInt16 FirstEventEntryNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the actual number of logs present in the device.
        /// </summary>
        public UInt16 ActualNumberOfEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the recent most event number in the device.
        /// </summary>
        public UInt16 MostRecentEventNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the number of pending records in the device, need to be read.
        /// </summary>
        public Int32 PendingEventCount
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the last known record entry of the log, to help caller to understand from where to start.
        /// This is kind of the value, caller has to remember it for its future use.
        /// </summary>
        public UInt16 LastKnownEventNumber
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Constructs a default event plugin.
        /// </summary>
        /// <param name="tag">Tag's Id corresponds to an entry in the Pipeline Script.</param>
        public TagProcessorEventLog(String tag) : base(tag)
        { }

        #region Implementations
        /// <summary>
        /// Before driver asks plugin to poll log it initializes it's log configuration.
        /// In response plugin stores it in class members to perform activity on caller request.
        /// </summary>
        /// <param name="device">taht contains device data new firmware.</param>
        /// <returns>return the status about retriving the log configuration.</returns>
        public override ResultFromPlugin InitializeLogConfiguration(IDevice device)
        {
            return RetrieveCookieFromTranslator(device);
        }

        /// <summary>
        /// It read cookie value for IFL12 event entry.
        /// if cookie value has last position then plugin try to store in class members.
        /// </summary>
        /// <param name="device">that contains device data and required by plugin to read data from.</param>
        /// <returns>returns either success or failure in case of read failure.</returns>
        private ResultFromPlugin RetrieveCookieFromTranslator(IDevice device)
        {
            // Read(send request and than get response) Log Configuration such as alarm, log etc.
            ResultToPlugin results = device.Send(new RequestFromPluginLogInfo(null, new Int32[] { IFL12EventEntryType }));

            // If not okay then send it to caller with what we got from device.
            if (!results.IsOkay)
            {
                return new ResultFromPluginJustStatus(results.Status);
            }

            // Convert result from generic type to specific type to apply type specific operations on it.
            ResultToPluginCookies cookiesUsed = results as ResultToPluginCookies;

            // If it's not expected type then return Untranslated as response of device.
            if (cookiesUsed == null)
            {
                return new ResultFromPluginJustStatus(CompletionStatus.Untranslated);
            }

            // If cookie result contains value then find the the value for IFL12 specific key 12.
            // If key found then store it in member variable little bit of modification in member variable for cookie.
            // Convert the 16-32 byte in 0-16 byte.
            // It means where plugin stop, caller is reading from 16-32 byte.
            // We are storing into class member lowest lavel 0-16 byte to make it helpful for caller.
            ulong cookie;
            if (cookiesUsed.Cookies != null && cookiesUsed.Cookies.TryGetValue(IFL12EventEntryType, out cookie))
            {   
                // Replaces the whole cookie with the stored value.
                _lastKnownRecordCookie = cookie;
                LastKnownEventNumber = GetLastPositionFromCookie();
            }

            return new ResultFromPluginJustStatus(CompletionStatus.Okay);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override ResultFromPlugin PollLog(IDevice device, Int32 maxNumberOfEntries, Boolean doDownload)
        {
            CompletionStatus status = CompletionStatus.Okay;

            ResultFromPluginRecord[] records = null;
            Int32 eventsMissed = 0;

            // initialize valur from device.
            status = RetrieveCookieFromTranslator(device).Status;

            // if not okay then return.
            if (status != CompletionStatus.Okay)
            {
                return new ResultFromPluginJustStatus(status);
            }

            //check for Data acquisition period
            if (ReadPollLogPeriodFromTranslator(device) == false)
            {
                // If plugin able to sueccessfuly retrieve events header and then read information from device.
                if ((status = RequestEventLogHeader(device)) == CompletionStatus.Okay)
                {
                    //for log cleared case or LastKnownEventNumber is same as current most recent event or No event has been generated by device
                    if ((ActualNumberOfEvents != 0) && (MostRecentEventNumber != 0) && (LastKnownEventNumber != MostRecentEventNumber))
                    {
                        // Genrate request to read the event records from device.
                        RequestFromPlugin[] newRecordRequests = GetNewRecordRequest();

                        // If new event record is genrated then ask device to read, but send multiple request all at once.
                        if (newRecordRequests.Length > 0)
                        {
                            // Request device with new event records to read.
                            ResultSetToPlugin results = device.Send(new RequestSetFromPlugin(newRecordRequests));

                            // Proccess the server response and convert raw data to dictionary type.
                            // Values of type (time, Dictionary{tag, value})
                            records = GetRecordsFromResponse(device, results);

                            // If records are received then calculat the missed count.
                            if (records != null && records.Length > 0)
                            {
                                // The missed count is the records requested in this poll minus the
                                // records parsed.
                                eventsMissed = PendingEventCount - records.Length;
                            }
                        }
                    }
                }
                else
                {
                    // In case of failure return with failure.
                    return new ResultFromPluginJustStatus(status);
                }
            }
            else
            {
                // Data acquisition period has not elapsed, return empty data
                return new ResultFromPluginLogPoll(null, 0, null);
            }

            // Return response to caller.
            return (new ResultFromPluginLogPoll(null, eventsMissed, records)); 
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public CompletionStatus RequestEventLogHeader(IDevice device)
        {
            // 1. Read the event log header
            ResultToPlugin results = device.Send(new RequestFromPluginModbusRead(EventHeaderAddress, 18));

            if (results.IsOkay)
            {

                Int16[] dataBlock = (results as ResultToPluginRegisters).Value;
                // The header is 18 registers. The event count is the 32-bit value at word 2,
                // truncated to 16 bits. The most recent entry is at word 5 and the first entry at
                // word 6.
                ActualNumberOfEvents = (UInt16)ModbusUtilities.GetUInt32(dataBlock, 2);
                MostRecentEventNumber = ModbusUtilities.GetUInt16(dataBlock, 5);
                FirstEventEntryNumber = ModbusUtilities.GetUInt16(dataBlock, 6);
                (device.Device as DeviceIFL12).LastEventPollingTime = DateTime.Now.Ticks;

                return results.Status;
            }
            else
            {
                return results.Status;
            }
        }

        /// <summary>
        /// Generates list of request to retrive all genrated event from device.
        /// </summary>
        /// <returns>list of event record requests.</returns>
        public RequestFromPlugin[] GetNewRecordRequest()
        {
            List<RequestFromPlugin> eventDataRequests = new List<RequestFromPlugin>();

            // Find the Event Cnt for this current poll
            KeyValuePair<Int32, Int32> totalCounts = GetEventCountAndEventStartAddress();
            // PendingEventCount is saved here because it also bounds the parsing loop in
            // GetRecordFromValidBlock. It must match the number of records requested.
            PendingEventCount = totalCounts.Key;  // In case of max value we need to store this befor modifying
            UInt16 startEventRecordAddress = (UInt16)totalCounts.Value;

            Int32 remainingEventCount;

            //update records request
            for (Int32 i = 0; i < (PendingEventCount / NumberOfRecordsInBlock); i++)
            {
                UInt16 length = (UInt16)(NumberOfRecordsInBlock * RecordLength);
                eventDataRequests.Add(new RequestFromPluginModbusRead(startEventRecordAddress, length));
                startEventRecordAddress = (UInt16)(startEventRecordAddress + length);
            }

            // The remaining records that don't fill a full block go into one final shorter read.
            remainingEventCount = PendingEventCount % NumberOfRecordsInBlock;
            if (remainingEventCount > 0)
            {
                UInt16 length = (UInt16)(remainingEventCount * RecordLength);
                eventDataRequests.Add(new RequestFromPluginModbusRead(startEventRecordAddress, length));
            }

            return eventDataRequests.ToArray();
        }
        
        /// <summary>
        /// Retrieves the Event Count and Event Start Address from the header file
        /// </summary>
        /// <returns>Key: Event Count, Value = Event Start Address.</returns>
        public KeyValuePair<Int32, Int32> GetEventCountAndEventStartAddress()
        {
            Int32 totalRecordsCount = 0;
            // Fist event number start from the first() position.
            Int32 startOffSetAddress = EventRecordStartAddress;

            // Check the actual record no in the device
            if ((ActualNumberOfEvents <= HistorySize) && (MostRecentEventNumber <= HistorySize))
            {
                if (LastKnownEventNumber == 0)
                {
                    // Case: There no valid last know event number, hence poll all records.
                    totalRecordsCount = ActualNumberOfEvents;                
                }
                else if (LastKnownEventNumber > MostRecentEventNumber)
                {
                    // Case: log has been simply rolled around.
                    // Get the no of records to downLoad
                    if (LastKnownEventNumber > HistorySize)
                    {
                        // The difference eventMRE - eventLEK equals LastKnownEventNumber -
                        // MostRecentEventNumber, so totalRecordsCount ends up equal to
                        // MostRecentEventNumber. For example, LKE 65000 and MRE 5 give eventLEK =
                        // 535, eventMRE = 65530 and a total of 65000 - 64995 = 5.
                        Int32 eventLEK = MaxEntryNumber - LastKnownEventNumber; //0 + LEK = 1
                        Int32 eventMRE = MaxEntryNumber - MostRecentEventNumber; //0 + MRE = 1
                        totalRecordsCount = LastKnownEventNumber - (eventMRE - eventLEK);

                        // Get the correct record byte start position to downLoad, 
                        if (LastKnownEventNumber == MaxEntryNumber) //Check that LEK is the last entry number
                        {
                            // Only when the last known entry is the top entry number. Numbering
                            // restarted at 1, so the new records start at the first slot, and the
                            // count is recomputed, again to MostRecentEventNumber.
                            startOffSetAddress = EventRecordStartAddress;

                            //Set pendingEvents to yet to read event records
                            totalRecordsCount = MaxEntryNumber - (MaxEntryNumber - MostRecentEventNumber);
                        }
                    }
                    else // rolled between event setHistory-LEK and event setHistory-1 and the Start xIndex is 0
                    {
                        totalRecordsCount = ActualNumberOfEvents;
                    }
                }
                else // Move the offset start address
                {
                    // Get the no of records to downLoad
                    totalRecordsCount = MostRecentEventNumber - LastKnownEventNumber;

                    // Get the correct record byte start position to downLoad, This condition is where we did not have a wrap-around
                    startOffSetAddress = startOffSetAddress + (LastKnownEventNumber * RecordLength);
                }

                //BUG #7528: Limit the Event Count to upto 60 records
                totalRecordsCount = totalRecordsCount > DefaultEventReadRequest ? DefaultEventReadRequest : totalRecordsCount;
            }
            else if ((ActualNumberOfEvents == HistorySize) && (MostRecentEventNumber > HistorySize))
            {
                // This branch handles a full 240-slot history whose entry numbers have passed 240.
                if (LastKnownEventNumber == 0) // Case - Last know event not found
                {
                    // Counts the entries from the first entry to the most recent, inclusive. For
                    // example, first 241 and most recent 250 give 10.
                    Int32 recentRecordsCount = MostRecentEventNumber - FirstEventEntryNumber + 1;

                    // This branch is only reached with MostRecentEventNumber above 240, so the
                    // result is always 240 - recentRecordsCount. For the example above that is
                    // 230.
                    totalRecordsCount = MostRecentEventNumber > HistorySize ? HistorySize - recentRecordsCount : ActualNumberOfEvents;

                    //BUG #7528: Limit the Event Count to upto 60 records
                    totalRecordsCount = totalRecordsCount > DefaultEventReadRequest ? DefaultEventReadRequest : totalRecordsCount;

                    //BUG #7606: Set the start position of the audit to start from where Most recent event+1
                    startOffSetAddress = startOffSetAddress + (recentRecordsCount * RecordLength);
                }

                if (LastKnownEventNumber > 0) // Case - Last know event found
                {
                    Int32 recentRecordsCount = MostRecentEventNumber - FirstEventEntryNumber + 1;
                    Int32 eventLEK = MaxEntryNumber - LastKnownEventNumber;
                    Int32 eventMRE = MaxEntryNumber - MostRecentEventNumber;

                    // If the last known entry is not behind the most recent one, the count stays
                    // 0. The start index then becomes recentRecordsCount.
                    if (eventLEK > eventMRE)
                    {
                        totalRecordsCount = eventLEK - eventMRE; //record gap between LEK and MRE
                    }

                    Int32 baseIndex = 0;

                    // Treats the history as a ring of 240 slots. When the gap is larger than the
                    // recent entries, the read starts near the end of the ring. For example, gap
                    // 15 with 10 recent entries gives remainder 5 and base index 235, reading 5
                    // records.
                    if (totalRecordsCount > recentRecordsCount)
                    {
                        Int32 remainder = totalRecordsCount - recentRecordsCount;
                        baseIndex = HistorySize - remainder;
                        totalRecordsCount = remainder == 0 ? totalRecordsCount : remainder;
                    }
                    else
                    {
                        baseIndex = recentRecordsCount - totalRecordsCount;
                    }

                    //BUG #7528: Limit the Event Count to upto 60 records
                    totalRecordsCount = totalRecordsCount > DefaultEventReadRequest ? DefaultEventReadRequest : totalRecordsCount;

                    // Index 240 is one past the last slot, so it wraps to slot 0.
                    baseIndex = baseIndex == HistorySize ? 0 : baseIndex;
                    // The address is computed from the record area start, not from the running
                    // offset, so the earlier offset in this method is discarded.
                    startOffSetAddress = EventRecordStartAddress + (baseIndex * RecordLength);
                }
            }

            // Both count and address are 0-based defaults when neither branch matches. For
            // example, if more than 240 events are reported with a most recent number of 240 or
            // less, the result is 0 records at 20002.
            return new KeyValuePair<Int32, Int32>(totalRecordsCount, startOffSetAddress);
        }

        /// <summary>
        /// Generates the actual results by proccessing the server response.
        /// </summary>
        /// <param name="device">that contains device data and required by plugin to read data from.</param>
        /// <param name="response">returens result from device.</param>
        /// <returns>returns records read form device.</returns>
        public ResultFromPluginRecord[] GetRecordsFromResponse(IDevice device, ResultSetToPlugin response)
        {
            List<ResultFromPluginRecord> eventRecords = new List<ResultFromPluginRecord>();

            //iterate through all the responses
            if (response != null)
            {
                List<Int16> dataBlock = new List<Int16>();

                //Combine all the responses into a single value
                List<ResultToPlugin> responses = response.Responses.ToList(); //BUG#7532

                //Use the response only for all the requests which have the response
                foreach (ResultToPlugin result in responses)
                {
                    if (result.Status == CompletionStatus.Okay)
                    {
                        // Only successful responses are joined, in request order. A failed block
                        // is dropped, and the records after it shift forward into its place.
                        dataBlock.AddRange((result as ResultToPluginRegisters).Value);
                    }
                }
                //Get the records from the received response
                eventRecords = GetRecordFromValidBlock(device, dataBlock.ToArray()).ToList();
            }
            return eventRecords.ToArray();
        }

        /// <summary>
        /// Get the records from the valid Data in the block.
        /// </summary>
        /// <param name="device">that contains device data and required by plugin to read data from.</param>
        /// <param name="dataBlock">block data to process.</param>
        /// <returns>return proccessed data result.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "eventRecordType")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ResultFromPluginRecord[] GetRecordFromValidBlock(IDevice device, Int16[] dataBlock)
        {
            if (dataBlock == null)
            {
                return null;
            }

            List<LogRecordEvent> eventRecords = new List<LogRecordEvent>();
            Int32 dataBlockIndex = 0;

            // valid status value.
            for (Int32 i = 0; i < PendingEventCount; i++)
            {
                // Stops when the joined data runs out, which happens when fewer registers arrived
                // than PendingEventCount records need.
                if (dataBlock.Length == dataBlockIndex) { break; }

                UInt16 entryNumber = 0;
                UInt16[] dateTimeData = new UInt16[4];
                UInt16 eventRegisterAddress = 0;
                UInt16 eventRecordStatusLow = 0;
                UInt16[] eventRecordValue = new UInt16[4];
                UInt16 eventRecordIndex = 0;

                // IFL12 Event Record starts with the entry number. 
                // 0 means is no event.
                // therefore if first value in data block contains 0 then ignor.
                if ((entryNumber = (UInt16)dataBlock[dataBlockIndex++]) != 0)
                {
                    // Record it in the setHistory to track the position where we are left
                    StoreLastPositionToCookie(entryNumber);

                    // Retrieve From the every log, date and time data in form of UInt16
                    for (int j = 0; j < 4; j++)
                    {
                        dateTimeData[j] = (UInt16)dataBlock[dataBlockIndex++];
                    }

                    // Check for the high low plug-in 
                    eventRecordStatusLow = (UInt16)dataBlock[dataBlockIndex++];
                    eventRegisterAddress = (UInt16)dataBlock[dataBlockIndex++];
                    for (int j = 0; j < 4; j++)
                    {
                        eventRecordValue[j] = (UInt16)dataBlock[dataBlockIndex++];
                    }
                    eventRecordIndex = (UInt16)dataBlock[dataBlockIndex++];

                    //BUG#7496: reported timestamp is incorrect for the entries in the eventlog 
                    Timestamp eventTimestamp = GetEventTimestamp(device.GetTimesyncInfo(), dateTimeData);
                    // The status-high word is passed as the register address the event refers to.
                    string causeHandle = GetEventCause(eventRegisterAddress, eventRecordValue);
                    string causeValue = GetEventCauseValue(eventRegisterAddress, eventRecordValue);
                    string effectHandle = GetEventEffect(eventRegisterAddress);
                    string effectValue = GetEventEffectValue(eventRegisterAddress, eventRecordValue);

                    string eventPriority = effectHandle;
                    // IFL12 Index nuber is odd for event ON and its even for event OFF.
                    if ((eventRecordIndex % 2) == 1)
                    {

                        eventRecords.Add(new LogRecordEvent(
                            eventTimestamp,
                            eventRecordIndex,
                            IFL12EventEntryType,
                            _lastKnownRecordCookie,
                            22u,
                            0,
                            eventPriority,
                            "H:" + causeHandle,
                            causeValue,
                            "H:" + effectHandle,
                            effectValue));
                    }
                    else
                    {
                        eventRecords.Add(new LogRecordEvent(
                            eventTimestamp,
                            (UInt16)(eventRecordIndex - 1),
                            IFL12EventEntryType,
                            _lastKnownRecordCookie,
                            38u,
                            0,
                            eventPriority,
                            "H:" + causeHandle,
                            causeValue,
                            "H:" + effectHandle,
                            effectValue));
                    }
                }
                else
                {
                    // An empty slot is skipped whole, so the records after it stay aligned.
                    dataBlockIndex += RecordLength - 1;
                }
            }
            return eventRecords.ToArray();
        }

        /// <summary>
        /// Creates an event timestap using the event time fetched from device.
        /// </summary>
        /// <param name="syncInfo">contains time sync info fetched form device at the time of poll log.</param>
        /// <param name="dateTimeBlock">contains event time read form device.</param>
        /// <returns>returns timestam</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "No need to check dateTimeBlock, Because dateTimeBlock is always has some data.")]
        // ********************************************************************* //
        // Date Time Conversion Post-poll Value from the Device is broken        //
        // into 4 Indexes:                                                       //
        //     1) [0]: Year (Low), this version comes with a two digits year     //
        //     2) [1]: Month (High), Day (Low)                                   //
        //     3) [2]: Hour (High), Minute (Low)                                 //
        //     4) [3]: Milliseconds                                              //
        // ********************************************************************* //
        public static Timestamp GetEventTimestamp(TimesyncInfo syncInfo, UInt16[] dateTimeBlock)
        {
            // Only the low 7 bits hold the two-digit year, which the invariant calendar expands to
            // four digits.
            Int32 year = CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(dateTimeBlock[0] & 0x07F);
            Int32 month = (dateTimeBlock[1] >> 8) & 0x0000000F;
            Int32 day = dateTimeBlock[1] & 0x0000001F;
            Int32 hour = (dateTimeBlock[2] >> 8) & 0x0000001F;
            Int32 minutes = dateTimeBlock[2] & 0x0000003F;
            // The last word holds milliseconds within the minute. For example, 59500 gives 59
            // seconds and 500000 microseconds.
            Int32 seconds = dateTimeBlock[3] / 1000;
            Int32 microSeconds = (dateTimeBlock[3] % 1000) * 1000;

            //If seconds are average of 60 then only 59 has been stored in the device
            if (seconds == 60)
            {
                seconds = 0;
                minutes += 1;
            }

            //If minutes are average of 60 then only 59 has been stored in the device
            if (minutes == 60)
            {
                minutes = 0;
                hour += 1;
            }

            //If hours are 24 then only 23 has been stored in the device
            if (hour == 24)
            {
                hour = 0;
                day += 1;
            }

            // A carry can push day past the month's length. Timestamp receives the values
            // unchanged.
            return new Timestamp(syncInfo, year, month, day, hour, minutes, seconds, microSeconds);
        }

        /// <summary>
        /// Genrates event strings describing CAUSE by interpreting the event record registerAddress.
        /// </summary>
        /// <param name="regAddress">register where event cause is registered.</param>
        /// <param name="values">contains event cause.</param>
        /// <returns>returns event cause.</returns>
        public static string GetEventCause(UInt16 regAddress, UInt16[] values)
        {
            // 1112
            if ((regAddress >= StatusStartAddress) && (regAddress <= StatusEndAddress))
            {
                // Status registers lie between 1112 and 1134; resistance registers lie between
                // 10000 and 10023.
                return (GetHandleOfSecondaryEvent(values));
            }
            // 10000
            else if ((regAddress >= ResistanceStartAddress) && (regAddress <= ResistanceEndAddress))
            {
                return ((CauseLabelStartHandle + 1).ToString());
            }

            // in case there is no pattern found the send null.
            return null;
        }

        /// <summary>
        /// Fills-up data values for events of type CAUSE.
        /// </summary>
        /// <param name="regAddress">register address.</param>
        /// <param name="eventValue">value to aopply poassible conversion.</param>
        /// <returns>processed string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static string GetEventCauseValue(UInt16 regAddress, UInt16[] eventValue)
        {
            string causeValue = String.Empty;

            // First check the register start address if its status it start value will be 1112.
            if ((regAddress >= StatusStartAddress) && (regAddress <= StatusEndAddress))
            {
                // The status is the 32-bit value in words 2-3 of the four value words.
                UInt32 singleValue = ModbusUtilities.GetUInt32(eventValue, 2); // IFL12 event registers

                // Match the status value against the known event values.
                switch ((AlarmStatus)singleValue)
                {
                    case AlarmStatus.NOALARM:
                    case AlarmStatus.TRANSIENTALARM:
                    case AlarmStatus.ALARMACKNOWLEDGED:
                        return causeValue;
                    case AlarmStatus.FIRSTMEASUREMENT:
                        return "First Measurement";
                    case AlarmStatus.SELFTEST:
                        return "Self Test";
                    case AlarmStatus.COMMISSIONING:
                        return "Commissioning";
                    case AlarmStatus.UNCOMMISSIONED:
                        return "Uncommissioned";
                    case AlarmStatus.LOCATINGSIGNALUNAVAILABLE:
                        return "Locating Signal Unavailable";
                    case AlarmStatus.OVERLIMITCAPACITANCE:
                        return "Over Limit Capacitance";
                    case AlarmStatus.TOROIDDISCONNECT:
                        return "Toroid Disconnect";
                    case AlarmStatus.DEVICEERROR:
                        return "Device Error";
                    case AlarmStatus.CHANNELERROR:
                        return "Channel Error";
                    case AlarmStatus.POWERDOWN:
                        return "Power Down";
                    default:
                        return "unknown(" + singleValue + ")";
                }
            }
            // in case of resistance measurement
            else if (regAddress >= ResistanceStartAddress && regAddress <= ResistanceEndAddress)
            {
                // The float at words 2-3 is divided by 1000. For example, 250000 becomes "250".
                // ToString uses the current culture.
                causeValue = (ModbusUtilities.GetFloat(eventValue, 2) / 1000).ToString(); //convert to kohms
                return ("Resistance reached " + causeValue + " kohms");
            }
            else
            {
                // If event type is unknown then 0xffff of regAddress will fill the causeValue as empty String.
                return causeValue;
            }
        }

        /// <summary>
        /// Extract the handle of secondry event from the received data block.
        /// </summary>
        /// <param name="eventValue">block of data received form device.</param>
        /// <returns>returns the secondry event.</returns>
        private static string GetHandleOfSecondaryEvent(UInt16[] eventValue)
        {
            // Any exact known status maps to one cause handle. Other values, including combined
            // bits, map to 30000.
            UInt32 deviceStatus = ModbusUtilities.GetUInt32(eventValue, 2); // IFL12 event registers

            switch ((AlarmStatus)deviceStatus)
            {
                case AlarmStatus.NOALARM:
                case AlarmStatus.TRANSIENTALARM:
                case AlarmStatus.ALARMACKNOWLEDGED:
                case AlarmStatus.FIRSTMEASUREMENT:
                case AlarmStatus.SELFTEST:
                case AlarmStatus.COMMISSIONING:
                case AlarmStatus.UNCOMMISSIONED:
                case AlarmStatus.LOCATINGSIGNALUNAVAILABLE:
                case AlarmStatus.OVERLIMITCAPACITANCE:
                case AlarmStatus.TOROIDDISCONNECT:
                case AlarmStatus.DEVICEERROR:
                case AlarmStatus.CHANNELERROR:
                case AlarmStatus.POWERDOWN:
                    return ((CauseLabelStartHandle + 1).ToString());    // 179306753
                default:
                    return (UnknownHandle.ToString()); // 30000
            }
        }

        /// <summary>
        /// Genrates event strings describing EFFECT by interpreting the event record RegAddress.
        /// </summary>
        /// <param name="regAddress">register where event cause is registered.</param>
        /// <returns>returns event cause.</returns>
        public static string GetEventEffect(UInt16 regAddress)
        {
            // last know state is 1112
            if ((regAddress >= StatusStartAddress) && (regAddress <= StatusEndAddress))
            {
                // Get LastKnowState index 
                // Note the Index is not avaliable only the LastKnowState Name
                int statusSlotIndex = (regAddress - StatusStartAddress) / 2;
                // Maps each two-register status slot to a resistance address. For example, 1112
                // gives 10000, 1114 gives 10002, and 1134 gives 10022. Odd addresses round down to
                // the same slot.
                return (ResistanceStartAddress + (statusSlotIndex * 2)).ToString(); //10000, 10002, ..., 10022
            }
            else if ((regAddress >= ResistanceStartAddress) && (regAddress <= ResistanceEndAddress))
            {
                return (regAddress.ToString());
            }
            else
            {
                return UnknownHandle.ToString(); //30000
            }
        }

        /// <summary>
        /// /Genrate string by interpreting the Value of Status Register for Event of Type Effect.
        /// </summary>
        /// <param name="regAddress">register address.</param>
        /// <param name="values">block of data received form device.</param>
        /// <returns>processed data string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static string GetEventEffectValue(UInt16 regAddress, UInt16[] values)
        {
            string patternStatus = String.Empty;

            // Event Address in between 1112 to 1134.
            if ((regAddress >= StatusStartAddress) && (regAddress <= StatusEndAddress))
            {
                // Only the exact transient or acknowledged values give an active-style text. Other
                // known single flags read as Inactive.
                UInt32 status = ModbusUtilities.GetUInt32(values, 2);

                // Values that match no known state return the 'Unknown' pattern.
                switch ((AlarmStatus)status)
                {
                    case AlarmStatus.TRANSIENTALARM: // active alarm transient
                        return "Transient";
                    case AlarmStatus.ALARMACKNOWLEDGED: // acknowledged
                        return "Acknowledged";
                    case AlarmStatus.NOALARM: // none - no alarms
                    case AlarmStatus.FIRSTMEASUREMENT:
                    case AlarmStatus.SELFTEST:
                    case AlarmStatus.COMMISSIONING:
                    case AlarmStatus.UNCOMMISSIONED:
                    case AlarmStatus.LOCATINGSIGNALUNAVAILABLE:
                    case AlarmStatus.OVERLIMITCAPACITANCE:
                    case AlarmStatus.TOROIDDISCONNECT:
                    case AlarmStatus.DEVICEERROR:
                    case AlarmStatus.CHANNELERROR:
                    case AlarmStatus.POWERDOWN:
                        return "Inactive";
                    default:
                        return "Unknown";
                }
            }
            else if ((regAddress >= ResistanceStartAddress) && (regAddress <= ResistanceEndAddress))
            {
                return "Active";
            }
            else
            {
                /* If the register address is not known, an empty pattern is returned */
                return patternStatus;
            }
        }

        /// <summary>
        /// Stores the log positon in the class memeber for next pool time make plugin help to reply.
        /// </summary>
        /// <param name="value">log  position value to store.</param>
        private void StoreLastPositionToCookie(UInt16 value)
        {
            // Keeps every bit of the cookie except bits 32-47, then puts the entry number there.
            // For example, cookie 0x0000000000000005 with value 7 becomes 0x0000000700000005. The
            // mask clears the target bits first, so the addition cannot carry into neighbouring
            // bits.
            _lastKnownRecordCookie = (_lastKnownRecordCookie & 0xFFFF0000FFFFFFFF) + ((UInt64)value << 32);
        }

        /// <summary>
        /// Retrive the last event-log postion which has been delivered to core or caller.
        /// </summary>
        /// <returns>returns the log postion.</returns>
        private UInt16 GetLastPositionFromCookie()
        {
            // Returns bits 32-47 of the cookie, the same field StoreLastPositionToCookie writes. A
            // missing or zero cookie yields 0, which GetEventCountAndEventStartAddress treats as
            // "no known position".
            return (UInt16)((_lastKnownRecordCookie >> 32) & 0xFFFF);
        }

        /// <summary>
        /// Reads Data Acquisition Period from the Translator
        /// It is used for a workaround where we disabled the alarm polling until the translator performed the next poll
        /// </summary>
        /// <param name="device">Object to send and receive requests and response</param>
        /// <returns>True - If not elapsed, False - if elapsed</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static bool ReadPollLogPeriodFromTranslator(IDevice device)
        {
            // The default is 30 seconds when the read fails or the value is not an Int32.
            Int64 dataAcquisitionPeriod = 30;

            // Reading Data Acquisition Period to check poll log period
            ResultToPlugin results = device.Send(new RequestFromPluginNativeRead(new string[] { "28999" }));

            if (results.IsOkay)
            {
                // Convert result from generic type to specific type to apply type specific operations on it.
                ResultToPluginNativeValues nativeReadResult = results as ResultToPluginNativeValues;
                // nativeReadResult will not be null here as we have asked device for native value.

                //  Always the native value is in the first index of value in the object, 
                //  but object type should be verified before taking conversion
                object value = (nativeReadResult.RawValue as Object[])[0];

                //check the value type
                if (value != null && value.GetType() == typeof(Int32))
                {
                    dataAcquisitionPeriod = (Int32)value;
                }
            }

            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds since the last
            // successful header read.
            return (((DateTime.Now.Ticks - (device.Device as DeviceIFL12).LastEventPollingTime) / 10000000) < dataAcquisitionPeriod);
        }
        #endregion
    }
}
