/*
 * A list (GUIDataGridII) of rows from the top down; its callers name the selection handler
 * selctedChangeHandler, which is the list's selectedChangeHandler.
 */
using System;

public class GUIVerticalDataGrid : GUIDataGridII
{
    public Action<object> selctedChangeHandler
    {
        get
        {
            return selectedChangeHandler;
        }
        set
        {
            selectedChangeHandler = value;
        }
    }
}
