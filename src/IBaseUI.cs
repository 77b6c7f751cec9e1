/*
 * Marks a screen component (BaseUI implements it).
 */
public interface IBaseUI
{
}
