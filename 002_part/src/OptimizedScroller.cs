/*
 * Scrolling list that recycles a small pool of item renderers instead of creating one per TileData
 * entry. With a nonzero pageSize, redrawList builds pageSize + 2 renderers, or fewer for short
 * data. During a swipe, replaceForItemChange moves pooled renderers to the next or previous data
 * slot and refills them, tracking the ring position in replaceItemAt and the next unfilled entry
 * in originalIndex. setData resets this state, rehooks both OnScroll handlers and sizes the
 * scroller. checkForItemChange reports changes of the renderer under the scroll index through
 * itemRendererChanged.
 */
using System.Collections.Generic;

[System.Serializable]
public class OptimizedScroller {
	private TileData[] tileData;
    public List<ItemRenderer> itemRenderers;
    public Signal1 itemRendererAdded;
    public Signal1 itemRendererRemoved;
    public Signal2 itemRendererChanged;
    /// <summary>
    /// Caps the pool at pageSize + EXTRA_ENTRIES renderers; 0 means one renderer per entry, which
    /// is what the one-argument constructor leaves.
    /// </summary>
    private int pageSize;
    private tk2dUIScrollableArea scroller;
    private ItemRenderer _currentItem;
    /// <summary>
    /// Index in itemRenderers of the next renderer to move forward; it wraps to 0 after the last
    /// one. Swiping back steps it down first, wrapping to Count - 1.
    /// </summary>
    private int replaceItemAt;
    private UnityEngine.GameObject content;
    private tk2dUIItem uiItem;
    public bool zeroZOrder;
    /// <summary>
    /// Scroller index seen by the last replaceForItemChange; the next call uses it to tell how many
    /// items were scrolled and in which direction.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Next tileData index to place ahead of the pool; redrawList sets it to the number of
    /// renderers built, so pageSize 20 with 50 entries gives 22.
    /// </summary>
    private int originalIndex;
    /// <summary>
    /// World position of the content container at construction; setData moves the container back
    /// here before redrawing.
    /// </summary>
    private UnityEngine.Vector3 originalContentPosition = UnityEngine.Vector3.zero;
    public bool updatedLength;
    private int outOfView;
    /// <summary>
    /// Used in both redrawList and replaceForItemChange; the two must compute the same
    /// displayTotalItems.
    /// </summary>
    private int EXTRA_ENTRIES = 2;
    private int maxY;

    // defaults to FALSE
    public OptimizedScroller( UnityEngine.GameObject scrollerObject ) {
        // Leaves pageSize 0, so every entry gets a renderer, and keeps the scrollable area
        // disabled until setData enables it.
        this.itemRendererAdded = new Signal1( typeof(ItemRenderer) );
        this.itemRendererRemoved = new Signal1( typeof(ItemRenderer) );
        this.itemRendererChanged = new Signal2( typeof(ItemRenderer), typeof(ItemRenderer) );
        
        this.scroller = scrollerObject.GetComponent( typeof(tk2dUIScrollableArea) ) as tk2dUIScrollableArea;
        this.scroller.enabled = false;
        this.content = this.scroller.contentContainer;
        this.uiItem = scrollerObject.GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
        this.itemRenderers = new List<ItemRenderer>();
        this.zeroZOrder = false;
        // Vector3 is a struct, so Set copies the current coordinates into the field.
        this.originalContentPosition.Set(this.scroller.contentContainer.transform.position.x, this.scroller.contentContainer.transform.position.y, this.scroller.contentContainer.transform.position.z);
    }
    
    /// <summary>
    /// isYAxis sets the scroll axis, which decides whether addItem and replaceForItemChange lay
    /// items along y or x.
    /// </summary>
    public OptimizedScroller( UnityEngine.GameObject scrollerObject, bool zOrder, int pageSize, bool isYAxis ) {
        this.itemRendererAdded = new Signal1( typeof(ItemRenderer) );
        this.itemRendererRemoved = new Signal1( typeof(ItemRenderer) );
        this.itemRendererChanged = new Signal2( typeof(ItemRenderer), typeof(ItemRenderer) );
        
        this.scroller = scrollerObject.GetComponent( typeof(tk2dUIScrollableArea) ) as tk2dUIScrollableArea;
        if( isYAxis )
            this.scroller.scrollAxes = tk2dUIScrollableArea.Axes.YAxis;
        else
            this.scroller.scrollAxes = tk2dUIScrollableArea.Axes.XAxis;

        this.scroller.enabled = false;
        this.content = this.scroller.contentContainer;
        this.uiItem = scrollerObject.GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
        this.pageSize = pageSize;
        this.itemRenderers = new List<ItemRenderer>();
        this.currIndex = 0;
        this.originalIndex = this.pageSize;
        this.zeroZOrder = zOrder;
        this.replaceItemAt = 0;
        this.originalContentPosition.Set(this.scroller.contentContainer.transform.position.x, this.scroller.contentContainer.transform.position.y, this.scroller.contentContainer.transform.position.z);
    }
    
    public virtual void setData( TileData[] data ) {
        if ( data.Length == 0 ) {
            return;
        }
        // The handlers are removed first so repeated setData calls do not stack them.
        this.scroller.OnScroll -= this.replaceForItemChange;
        this.scroller.OnScroll -= this.checkForItemChange;
        
        // The area is disabled while it is reset to item 0. The ring state is then cleared so
        // recycling restarts from renderer 0; redrawList recomputes originalIndex.
        this.scroller.enabled = false;
        this.scroller.ScrollInstantlyToItemAt(0);
        
        this.currIndex = 0;
        this.scroller.CurrentItem = 0;
        
        this.replaceItemAt = 0;
        this.outOfView = 0;
        this.maxY = 0;
        
        this.tileData = data;
        
        // Multicast delegates run in the order they were added, so on each scroll
        // replaceForItemChange runs before checkForItemChange.
        this.scroller.OnScroll += this.replaceForItemChange;
        this.scroller.OnScroll += this.checkForItemChange;
        
        this.scroller.enabled = true;
        
        // Returning the container to its starting position lines the rebuilt renderers up with
        // item 0.
        this.scroller.contentContainer.transform.position = originalContentPosition;
        // oLength gets the full entry count, while ContentLength below sums only the built
        // renderers, e.g. 22 of 50 for pageSize 20.
        this.scroller.oLength = this.tileData.Length;
        this.scroller.ContentLength = this.redrawList();
        // removeList unparented the old renderers, so childCount counts the new ones plus any
        // other children of the container.
        this.scroller.ItemLength = scroller.ContentLength / scroller.contentContainer.transform.childCount;
        var box = scroller.contentContainer.GetComponent(typeof(UnityEngine.BoxCollider)) as UnityEngine.BoxCollider;
        if( box ) {
            if( scroller.isXAxis ) {
                scroller.VisibleAreaLength = box.size.x;
            }
            else {
                scroller.VisibleAreaLength = box.size.y;
            }
        }
        else {
            this.scroller.VisibleAreaLength = this.scroller.ItemLength;
        }
    }
    
    public virtual TileData[] getData() {
        return this.tileData;
    }
    
    public virtual float redrawList() {
        this.removeList();
        // pageSize 20 builds 22 renderers for 50 entries and 10 for 10 entries; pageSize 0 builds
        // all of them.
        var displayTotalItems = this.pageSize != 0 ? UnityEngine.Mathf.Min(this.tileData.Length, this.pageSize + this.EXTRA_ENTRIES) : this.tileData.Length;
        this.originalIndex = displayTotalItems; 
        var sumItemLength = 0.0f;
        for( var i = 0; i < displayTotalItems; i++ ) {
            var data = this.tileData[i];
            sumItemLength += this.addItem( data );
        }
        _currentItem = ( this.itemRenderers.Count <= 0 ) ? null : this.itemRenderers[0];
        return sumItemLength;
    }
    
    public virtual void removeList() {
        foreach ( var renderer in this.itemRenderers ) {
            // Unparenting removes the renderer from the container at once, because Destroy only
            // completes at the end of the frame; setData's childCount relies on this.
            renderer.gameObject.transform.parent = null;
            UnityEngine.Object.DestroyObject( renderer.gameObject );
        }
        this.itemRenderers.Clear();
    }
    
    public virtual float addItem(TileData data) {
        var renderer = ItemRenderer.create( data );
        var item = renderer.gameObject;
        item.transform.parent = this.content.transform;
        if( this.scroller.scrollAxes == tk2dUIScrollableArea.Axes.YAxis ) {
            // As in CenteredList, the slot is the current pool size times this renderer's length:
            // negative y on the Y axis, positive x on the X axis.
            item.transform.localPosition = new UnityEngine.Vector3( 0, itemRenderers.Count * -renderer.length, zeroZOrder ? 0 : -9 );
        }
        else {
            item.transform.localPosition = new UnityEngine.Vector3( itemRenderers.Count * renderer.length, 0, zeroZOrder ? 0 : -9 );
        }
        renderer.setData( data );
        this.itemRenderers.Add( renderer );
        itemRendererAdded.dispatch( renderer );
        return renderer.length;
    }
    
    /// <summary>
    /// Indexes the renderer pool directly with the scroller's item index, and returns null when
    /// that index is negative or not below the pool size.
    /// </summary>
    public virtual ItemRenderer currentItem { 
        get {
            var cur = this.scroller.CurrentItem;
            var currItem = ( cur < itemRenderers.Count && cur >= 0 ) ? itemRenderers[cur] : null;
            return currItem;
        }
    }

    /// <summary>
    /// Compares the live currentItem with the cached renderer; a null lookup leaves the cache
    /// unchanged.
    /// </summary>
    public virtual void checkForItemChange( tk2dUIScrollableArea scroller ) {
        var old = _currentItem;
        var newItem = this.currentItem;
        if ( old != newItem && newItem != null ) {
            this.itemRendererChanged.dispatch( old, newItem );
            _currentItem = this.currentItem;
        }
    }

    /// <summary>
    /// Forward, each index passed beyond currIndex moves the renderer at replaceItemAt to slot
    /// originalIndex and fills it, once the index exceeds pageSize - 5 and data remains. With
    /// pageSize 20, 50 entries and 22 renderers, a swipe from item 15 to 17 moves renderers 0 and 1
    /// to slots 22 and 23, leaving originalIndex 24 and replaceItemAt 2.
    /// </summary>
    public virtual void replaceForItemChange( tk2dUIScrollableArea scroller ) {
        // replaces items on the content container as the scroll location changes. 
        if( !scroller.isSwipeScrollingInProgress ) return;

        var cur = scroller.CurrentItem;
        UnityEngine.GameObject renderer;
        var displayTotalItems = this.pageSize != 0 ? UnityEngine.Mathf.Min(this.tileData.Length, this.pageSize + this.EXTRA_ENTRIES) : this.tileData.Length;
        // Both loops run once per item index scrolled, so a jump of several items recycles several
        // renderers.
        if( this.currIndex < cur && cur > 0 ) {
            // RIGHT TO LEFT
            for( var i = this.currIndex; i < cur; i++ ) {
                if( this.originalIndex < this.tileData.Length) {
                    if(cur > this.pageSize - 5) {
                        var index = replaceItemAt; 
                        renderer = this.itemRenderers[index].gameObject;
                        if( this.scroller.scrollAxes == tk2dUIScrollableArea.Axes.YAxis ) {
                            renderer.transform.localPosition = new UnityEngine.Vector3( 0, this.originalIndex * -this.itemRenderers[index].length, this.zeroZOrder ? 0 : -9 );
                        }
                        else {
                            renderer.transform.localPosition = new UnityEngine.Vector3( this.originalIndex * this.itemRenderers[index].length, 0, this.zeroZOrder ? 0 : -9 );
                        }
                        this.itemRenderers[index].setData(this.tileData[this.originalIndex++]);
                        this.replaceItemAt++;
                        if( this.replaceItemAt >= this.itemRenderers.Count ) {
                            this.replaceItemAt = 0;
                        }
                    }     
                }   
            }
        }
        else {
            // LEFT TO RIGHT
            for( var i = this.currIndex; i > cur; i-- ) {
                 // The pool covers entries originalIndex - 22 to originalIndex - 1, so this is the
                 // entry just before it. From originalIndex 24 and replaceItemAt 2, one step back
                 // moves renderer 1, which held entry 23, to slot 1, and originalIndex becomes 23.
                 var decrementIndex = this.originalIndex-this.pageSize-3;
                 // Backward moves need a preceding entry and earlier forward recycling
                 // (originalIndex above displayTotalItems), and the index must be below Length -
                 // pageSize.
                 if( decrementIndex >= 0 && this.originalIndex > displayTotalItems && cur < this.tileData.Length-this.pageSize)  {
                    this.replaceItemAt--;
                    if( this.replaceItemAt<0 ) 
                        this.replaceItemAt = this.itemRenderers.Count - 1;
                        
                    var index = this.replaceItemAt;
                    renderer = this.itemRenderers[index].gameObject;
                    if( this.scroller.scrollAxes == tk2dUIScrollableArea.Axes.YAxis ) {
                        renderer.transform.localPosition = new UnityEngine.Vector3( 0, decrementIndex * -this.itemRenderers[index].length, this.zeroZOrder ? 0 : -9 );
                    }
                    else {
                        renderer.transform.localPosition = new UnityEngine.Vector3( decrementIndex * this.itemRenderers[index].length, 0, this.zeroZOrder ? 0 : -9 );
                    }
                    this.itemRenderers[index].setData(this.tileData[decrementIndex]);
                    this.originalIndex--;
                    
                    // originalIndex never drops below the initial pool size.
                    if( this.originalIndex < displayTotalItems )
                        this.originalIndex = displayTotalItems;
                }
            }
        }
        // Recording the index even when nothing moved keeps the next call's step count relative to
        // this position.
        this.currIndex = cur;
    }
    
    public virtual void scrollToIndexInstantly( int position ) {
        // Later swipes are measured from the target index; this method itself moves no renderers.
        this.currIndex = position;
        this.scroller.ScrollInstantlyToItemAt( position );
    }
     
    public virtual System.Collections.IEnumerator scrollToPosition( int position ) {
        float autoScrollTime = 0.5f;
        // Scrolls along the Y axis for 0.5 seconds whatever scrollAxes holds, then waits the same
        // time.
        this.scroller.AutoScrollToPosition( position, tk2dUIScrollableArea.Axes.YAxis, autoScrollTime );
        yield return new UnityEngine.WaitForSeconds( autoScrollTime );
        // Both handlers run once with the swipe flag forced on and CurrentItem set to 2;
        // afterwards the flag is cleared and CurrentItem set back to 0.
        this.scroller.isSwipeScrollingInProgress = true;
        this.scroller.CurrentItem = 2;
        this.replaceForItemChange(this.scroller);
        this.checkForItemChange(this.scroller);
        this.scroller.isSwipeScrollingInProgress = false;
        this.scroller.CurrentItem = 0;
    }

    /// <summary>
    /// Like CenteredList, this leaves the renderer GameObjects in place; the OnScroll handlers are removed.
    /// </summary>
    public virtual void dispose() {
        this.scroller.OnScroll -= this.replaceForItemChange;
        this.scroller.OnScroll -= this.checkForItemChange;
        if ( this.itemRenderers != null ) {
            this.itemRenderers.Clear();
        }
        this.tileData = null;
        this.itemRenderers = null;
        this.itemRendererAdded = null;
        this.itemRendererRemoved = null;
        this.itemRendererChanged = null;
    }
}
