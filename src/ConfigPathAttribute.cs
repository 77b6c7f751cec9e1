/*
 * Names the config table a config row class is read from, e.g. [ConfigPath("f_race")].
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class ConfigPathAttribute : Attribute
{
    public string path;

    public ConfigPathAttribute(string path)
    {
        this.path = path;
    }
}
