/*
 * Checks that Pos, Area and Vector2 survive a JSON round trip through their extension methods.
 * Also checks drag and drop of a test item onto a test grid, driven directly through ExecuteEvents
 * with no raycasting.
 */
using FF.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void PosAreaAndVector2RoundTripThroughJson()
    {
        var pos = Pos.Create(123, 456).ToJson().ToPos();
        Assert.Equal(new[] { 123, 456 }, new[] { pos.x, pos.y });
        var area = Area.Create(1, 2, 100, 50).ToJson().ToArea();
        Assert.Equal(new[] { 1, 2, 100, 50 }, new[] { area.x, area.y, area.width, area.height });
        Assert.Equal(new Vector2(11, 22), new Vector2(11, 22).ToJson().ToVector2());
    }

    [Fact]
    public void DraggedItemMovesUnderTheGridItIsDroppedOnOrSnapsBack()
    {
        Host.Clear();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        var grid = new GameObject("grid", typeof(RectTransform), typeof(TestDropableGrid)).AddTo(canvas);
        // The grid sits 200 units to the right, so a correct drop must move the item well away
        // from its start.
        grid.transform.localPosition = new Vector3(200, 0, 0);
        var item = new GameObject("item", typeof(RectTransform), typeof(CanvasGroup), typeof(TestDragableItem)).AddTo(canvas);
        var start = item.transform.position;
        // The same event data is reused for every call; its delta of 50 on x is what each drag
        // step moves the item by.
        var data = new PointerEventData(EventSystem.current) { pointerDrag = item, delta = new Vector2(50, 0) };

        ExecuteEvents.Execute(item, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(item, data, ExecuteEvents.dragHandler);
        Assert.Equal(start + new Vector3(50, 0, 0), item.transform.position);
        ExecuteEvents.Execute(item, data, ExecuteEvents.endDragHandler);
        // Ending a drag without a drop puts the item back at its start and turns blocksRaycasts
        // back on.
        Assert.Equal(start, item.transform.position);
        Assert.True(item.GetComponent<CanvasGroup>().blocksRaycasts);

        ExecuteEvents.Execute(item, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(item, data, ExecuteEvents.dragHandler);
        // A drop on the grid before the drag ends makes the grid the item's parent and moves the
        // item to the grid's position.
        ExecuteEvents.Execute(grid, data, ExecuteEvents.dropHandler);
        ExecuteEvents.Execute(item, data, ExecuteEvents.endDragHandler);
        Assert.Same(grid.transform, item.transform.parent);
        Assert.Equal(grid.transform.position, item.transform.position);
    }
}
