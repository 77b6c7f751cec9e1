using System.Xml.Serialization;

namespace Game
{
}
