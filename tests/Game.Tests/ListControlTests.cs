/*
 * Drives the two list widgets directly on a blank test screen, with no test server involved. One
 * test fills a grid from a data provider, then checks that clicking a rendered row reports the
 * item and records the selection. The other fills a paged table and counts page-change callbacks
 * as GoToItem moves the first row in view. Each test starts the engine, attaches the widget, sets
 * its handler, renderer and provider, then runs one frame before it checks anything.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ListControlTests
{
    [Fact]
    public void RowsComeFromTheDataProviderAndAClickSelects()
    {
        TestGame.StartEngine();
        GameObject screen = TestGame.BlankScreen("UIGMCmdPanel");
        var grid = screen.transform.Find("List").gameObject.AddComponent<GUIDataGridII>();
        var chosen = new List<object>();
        grid.selectedChangeHandler = item => chosen.Add(item);
        grid.tableItemRenderer = typeof(GMCMDListItem);
        grid.dataProvider = new object[] { "@gm addcoin 1 100", "@gm lv 10", "@gm fps" };
        // One frame is run so the rows are built from the provider before the screen text is read.
        EngineHost.Frame();

        string shown = EngineHost.Show("UIGMCmdPanel");
        Assert.Contains("Item0  \"@gm addcoin 1 100\"", shown);
        Assert.Contains("Item2  \"@gm fps\"", shown);
        // Before any click, selectIndex holds -1.
        Assert.Equal(-1, grid.selectIndex);

        // An empty reply from Execute is taken as the click having gone through.
        Assert.Equal("", EngineHost.Execute("click UIGMCmdPanel/List/Viewport/Content/Item1"));

        Assert.Equal(new object[] { "@gm lv 10" }, chosen);
        Assert.Equal(1, grid.selectIndex);
        Assert.Equal("@gm lv 10", grid.selectedItem);
    }

    [Fact]
    public void PagesChangeWhenTheFirstRowInViewMovesToAnotherPage()
    {
        TestGame.StartEngine();
        GameObject screen = TestGame.BlankScreen("UIRankPanel");
        var table = screen.transform.Find("Table").gameObject.AddComponent<GUIDataTable>();
        table.pageColumn = 2;
        int pageChanges = 0;
        table.currentPageChangeHandler = () => pageChanges++;
        table.tableItemRenderer = typeof(GMCMDListItem);
        table.dataProvider = new object[] { "1", "2", "3", "4", "5" };
        EngineHost.Frame();
        // The counter is reset after the first frame, so page changes raised while the table first
        // fills are not counted.
        pageChanges = 0;

        table.GoToItem(1);
        Assert.Equal(0, pageChanges);
        // The assertions expect two items per page here: items 0-1 on page 0, 2-3 on page 1 and 4
        // on page 2. Moving from item 1 to 3 crosses one page, and moving on to 4 crosses another.
        table.GoToItem(3);
        Assert.Equal(1, pageChanges);
        table.GoToItem(4);
        Assert.Equal(2, pageChanges);
    }
}
