/*
 * Declares k_race, a class with no constants or other members.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_race {
}
}
