/*
 * Keeps one StringBuilder shared by all callers through a static property; the setter swaps in a
 * new buffer for all later readers.
 */
using System.Text;

namespace Welvidor.RevitCommonUtils
{
  public class MessageManager
  {
    private static StringBuilder m_messageBuff = new StringBuilder();

    
    public static StringBuilder MessageBuff
    {
      get
      {
        StringBuilder messageBuff = MessageManager.m_messageBuff;
        return messageBuff;
      }
      set
      {
        MessageManager.m_messageBuff = value;
      }
    }
  }
}
