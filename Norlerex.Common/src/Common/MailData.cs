namespace Norlerex.Common
{
  /// <summary>
  /// Pairs a numeric command with an untyped payload object.
  /// </summary>
  public class MailData
  {
    public int command=0;
    public object data=null;
  }
}
