/*
 * What a list control's item renderer implements: the list gives each row its item (data) and its
 * position in the list (index), and tells it whether it is the selected row.
 */
public interface IDataRenderer
{
    object data { get; set; }

    int index { get; set; }

    void SetSelected(bool value);
}
