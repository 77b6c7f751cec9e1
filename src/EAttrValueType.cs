/*
 * Offsets folded into an attribute key of the config tables: an attribute id (below 100) plus
 * Percent is a per-ten-thousand value, plus Negative a value that is taken away.
 * ConditionUtil.GetAttrResult takes them apart again.
 */
public enum EAttrValueType
{
    Percent = 100,
    Negative = 1000,
}
