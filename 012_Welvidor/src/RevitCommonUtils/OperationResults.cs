/*
 * Collects messages produced by an operation and derives an overall outcome from them. Each
 * COperationResultMessage holds a severity, an object id and a description; COperationResult is a
 * Collection of them, filled through addMessage or by appending another result. The result and
 * resultDescription properties are computed from the stored messages each time they are read, so
 * they reflect the current contents.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Welvidor.RevitCommonUtils
{
/// <summary>
/// Class encapsulating a single operation result message
/// </summary>

public class COperationResultMessage
{
#region Public members
public enum MessageType
{
Info,
Warning,
Error
}
#endregion

#region Members
private COperationResultMessage.MessageType m_type;
private string m_objectId;
private string m_description;
#endregion

#region Constructor

public COperationResultMessage(MessageType messageType, string objectId, string description)
{
type = messageType;
this.objectId = objectId;
this.description = description;
}

#endregion

#region Properties

public MessageType type
{
get
{
MessageType val = m_type;
return val;
}

set
{
m_type = value;
}
}

public string objectId
{
get
{
string val = m_objectId;
return val;
}

set
{
m_objectId = value;
}
}

public string description
{
get
{
string val = m_description;
return val;
}

set
{
m_description = value;
}
}

public bool isError
{
get
{
int val;
if (type == MessageType.Error)
val = 1;
else
val = 0;
bool val2 = val != 0;
return val2;
}
}

public bool isWarning
{
get
{
int val;
if (type == MessageType.Warning)
val = 1;
else
val = 0;
bool val2 = val != 0;
return val2;
}
}

/// <summary>
/// Any type other than Info or Warning is reported as "Error".
/// </summary>
public string typeDescription
{
get
{
string val;
if (type == MessageType.Info) {
val = "Info";
}
else if (type == MessageType.Warning) {
val = "Warning";
}
else {
val = "Error";
}
return val;
}
}
#endregion

}



/// <summary>
/// Class collecting a list of messages from the operation
/// </summary>

[System.Reflection.DefaultMember("Item")]
public class COperationResult : Collection<COperationResultMessage>
{

#region Public members
/// <summary>
/// unhandledExecutionError and SpecificError share the value of Failed, so a stored result cannot
/// tell these three apart.
/// </summary>
public enum ResultType
{
Success,
SuccessWithWarnings,
Failed,
unhandledExecutionError = Failed,
SpecificError = Failed
}
#endregion

#region Properties

/// <summary>
/// Scans the messages in order: the first Error ends the scan with Failed, a Warning lifts the
/// outcome to SuccessWithWarnings, and Info leaves it unchanged. Example: Info, Warning, Error
/// gives Failed; Info, Warning gives SuccessWithWarnings; an empty collection gives Success.
/// </summary>
public ResultType result
{
        get
        {
            ResultType result = ResultType.Success;
            foreach (COperationResultMessage message in Items)
            {
                if (message.isError)
                {
                    result = ResultType.Failed;
                    break;
                }
                if (message.isWarning)
                {
                    result = ResultType.SuccessWithWarnings;
                }
            }
            return result;
        }
     }

    /// <summary>
    /// Reads result up to twice, and each read rescans every message.
    /// </summary>
    public string resultDescription
    {
    get
        {
            string result;
            if (this.result == ResultType.Success)
            {
                result = "OK";
            }
            else if (this.result == ResultType.SuccessWithWarnings)
            {
                result = "Warnings";
            }
            else
            {
                result = "Failed";
            }
            return result;
        }
    }
#endregion

#region Constructor
    public COperationResult()
	{
	}

#endregion


#region Instance methods

public void addMessage(COperationResultMessage.MessageType messageType, string objectId, string description)
{
	COperationResultMessage message = new COperationResultMessage(messageType, objectId, description);
			base.Add(message);
}


public void addMessage(COperationResultMessage message)
{
			base.Add(message);
}


/// <summary>
/// Copies the other result's messages in their order; the message objects are shared by both
/// collections rather than copied.
/// </summary>
public void append(COperationResult otherResult)
{
	IEnumerator<COperationResultMessage> result = null;
	IEnumerator<COperationResultMessage> enumerator = null;
	COperationResultMessage message = null;
    try
    {
    	result = otherResult.GetEnumerator();

    	while(result.MoveNext())
    	{
    	message = result.Current;
    	base.Add(message);
    	}
    }
    finally
    {
    // The finally block disposes the enumerator even if adding a message throws.
    enumerator = result;
    	if (enumerator != null) {
    		enumerator.Dispose();
    	}
    }
}


#endregion

}
} // namespace Welvidor.RevitCommonUtils
