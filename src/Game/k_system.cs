/*
 * Complaint category codes 10 to 13 and 15, and session state codes running 0 to 3, all stored as
 * bytes.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_system
{
    public const byte KCOMPLAINT_BUG = 11;
    public const byte KCOMPLAINT_REQUEST = 12;
    public const byte KCOMPLAINT_SUGGEST = 13;
    public const byte KCOMPLAINT_OTHER = 10;
    public const byte KCOMPLAINT_REFER = 15;
    public const byte KSESSION_ETABLISHED = 0;
    public const byte KSESSION_AUTH = 1;
    public const byte KSESSION_LOGINED = 2;
    public const byte KSESSION_GAME = 3;
}
}
