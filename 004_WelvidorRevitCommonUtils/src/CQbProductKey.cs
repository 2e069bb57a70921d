/*
 * Holds a product key built from a string id and an integer part class id. The two-argument
 * constructor rejects a null or empty id.
 */
namespace Welvidor.RevitCommonUtils
{
  public class
  CQbProductKey
  {
    private string
    idValue;

    private int
    partClassIdValue;

    public
    CQbProductKey(string id,int pcId)
    {
      // A null id and an empty id both throw ArgumentNullException.
      if
      (string.IsNullOrEmpty(id))
      {
        throw
        new System.ArgumentNullException("id");
      }
      
      this.id=id;
      this.
      partClassId=pcId;
    }
    
    public
    CQbProductKey()
    {
      // The parameterless form starts with an empty id and a part class id of -1.
      id=string.Empty;
      
      this.
      partClassId=-1;
    }
    
    public
    string
    id
    {
      get{return(idValue);}
      set{idValue=value;}
    }

    public
    int
    partClassId
    {
      get{return(partClassIdValue);}
      set{partClassIdValue=value;}
    }
  }
}
