/*
 * Builds and tracks a scrolling list of item renderers inside a tk2d scrollable area, with one
 * renderer per TileData entry. setData stores the array and rebuilds every renderer through
 * redrawList, removeList and addItem. It then sizes the scroller from the summed renderer lengths
 * and hooks checkForItemChange to the scroller's OnScroll event. On each scroll the scroller's
 * CurrentItem index is mapped to a renderer; when that differs from the cached one,
 * itemRendererChanged fires with the old and new renderer. A renderer's position in itemRenderers
 * matches its tileData index, which updateListState and checkForItemChange rely on.
 */
using System.Collections.Generic;

[System.Serializable]
    public class CenteredList {
    	/// <summary>
    	/// Set by setData and null until then, so Count, updateListState and autoScrollToTileId
    	/// throw a NullReferenceException if called first.
    	/// </summary>
    	public TileData[] tileData;
        /// <summary>
        /// Renderers in tileData order; position i here is also the item index the scroller reports
        /// for that renderer.
        /// </summary>
        public List<ItemRenderer> itemRenderers;
        /// <summary>
        /// Dispatched from addItem once for each renderer created, after the renderer has its data.
        /// </summary>
        public Signal1 itemRendererAdded;
        public Signal1 itemRendererRemoved;
        /// <summary>
        /// Dispatched with (previous, new) renderer when scrolling reaches a different item;
        /// previous is null only if no renderer was cached.
        /// </summary>
        public Signal2 itemRendererChanged;
        
        private tk2dUIScrollableArea scroller;
        /// <summary>
        /// Compared against the scroller's index by checkForItemChange; every redraw resets it to
        /// the first renderer.
        /// </summary>
        private ItemRenderer _currentItem;
        private UnityEngine.GameObject content;
        private tk2dUIItem uiItem;
        /// <summary>
        /// When true, renderers sit at local z 0; otherwise at z -9.
        /// </summary>
        public bool zeroZOrder;
        
        // defaults to FALSE
        public CenteredList( UnityEngine.GameObject scrollerObject ) {
            // The scrollable area must be on scrollerObject, or reading its contentContainer fails
            // with a NullReferenceException.
            this.itemRendererAdded = new Signal1( typeof(ItemRenderer) );
            this.itemRendererRemoved = new Signal1( typeof(ItemRenderer) );
            this.itemRendererChanged = new Signal2( typeof(ItemRenderer), typeof(ItemRenderer) );
            
            this.scroller = scrollerObject.GetComponent( typeof(tk2dUIScrollableArea) ) as tk2dUIScrollableArea;
            this.content = this.scroller.contentContainer;
            this.uiItem = scrollerObject.GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
            this.itemRenderers = new List<ItemRenderer>();
            this.zeroZOrder = false;
        }
        
        /// <summary>
        /// Same as the one-argument constructor, except that zOrder chooses zeroZOrder.
        /// </summary>
        public CenteredList( UnityEngine.GameObject scrollerObject, bool zOrder ) {
            this.itemRendererAdded = new Signal1( typeof(ItemRenderer) );
            this.itemRendererRemoved = new Signal1( typeof(ItemRenderer) );
            this.itemRendererChanged = new Signal2( typeof(ItemRenderer), typeof(ItemRenderer) );
            
            this.scroller = scrollerObject.GetComponent( typeof(tk2dUIScrollableArea) ) as tk2dUIScrollableArea;
            this.content = this.scroller.contentContainer;
            this.uiItem = scrollerObject.GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
            this.itemRenderers = new List<ItemRenderer>();
            this.zeroZOrder = zOrder;
        }

        /// <summary>
        /// Counts data entries, not renderers; the two are equal after setData.
        /// </summary>
        public virtual int Count { get { return this.tileData.Length; } }

        public virtual void setData( TileData[] data ) {
            // An empty array is ignored and leaves the previous data, renderers and scroll sizes
            // as they were; it also means the item length division below never divides by zero
            // children.
            if ( data.Length == 0 ) {
                return;
            }
            this.tileData = data;
            
            // ContentLength is the sum of the renderer lengths returned by redrawList.
            scroller.ContentLength = this.redrawList();
            // Average length per item: three renderers of length 2 give ContentLength 6 and
            // ItemLength 2. childCount equals the renderer count only because removeList detached
            // the old children.
            scroller.ItemLength = scroller.ContentLength / scroller.contentContainer.transform.childCount; 
            // The visible length is the content container's BoxCollider size along the scroll
            // axis; without a collider, one item length is used.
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
                scroller.VisibleAreaLength = scroller.ItemLength;
            }
            // The handler is removed before it is added, so checkForItemChange is attached only
            // once however often setData runs.
            scroller.OnScroll -= this.checkForItemChange;
            scroller.OnScroll += this.checkForItemChange;
        }
        
        public virtual TileData[] getData() {
            return this.tileData;
        }
        
        /// <summary>
        /// Refreshes each entry's state and pushes it to the renderer with the same index; tileData
        /// and itemRenderers must be the same length, as redrawList leaves them.
        /// </summary>
        public virtual void updateListState() {
            for( var i = 0; i < this.tileData.Length; i++ ) {
                this.tileData[i].updateState();
                this.itemRenderers[i].setData( this.tileData[i] );
            }
        }

        /// <summary>
        /// Rebuilds every renderer from scratch and returns their summed lengths, which setData
        /// uses as the content length.
        /// </summary>
        public virtual float redrawList() {
            this.removeList();
            var rowsAdded = 0.0f;
            for ( var i = 0; i < this.tileData.Length; i++ ) {
                var data = this.tileData[i];
                rowsAdded += this.addItem( data );
            }
            // Resets the cached current item to the first renderer, or to null when there is no
            // data.
            _currentItem = ( this.itemRenderers.Count <= 0 ) ? null : this.itemRenderers[0];
            return rowsAdded;
        }
        
        public virtual void removeList() {
            foreach ( var renderer in this.itemRenderers ) {
                UnityEngine.Object.DestroyObject( renderer.gameObject );
            }
            this.itemRenderers.Clear();
            // Destroy only completes at the end of the frame, so the children are detached as
            // well; this makes childCount drop at once, and setData's ItemLength division depends
            // on that.
            this.scroller.contentContainer.transform.DetachChildren();
        }
        
        /// <summary>
        /// The new renderer's slot is the current renderer count. On the Y axis, slot 2 with length
        /// 100 sits at y = -200; on the X axis it would sit at x = 200.
        /// </summary>
        public virtual float addItem(TileData data) {
            var renderer = ItemRenderer.create( data );
            var item = renderer.gameObject;
            item.transform.parent = this.content.transform;
            if( this.scroller.scrollAxes == tk2dUIScrollableArea.Axes.YAxis ) {
                item.transform.localPosition = new UnityEngine.Vector3( 0, itemRenderers.Count * -renderer.length, zeroZOrder ? 0 : -9 );
            }
            else {
                item.transform.localPosition = new UnityEngine.Vector3( itemRenderers.Count * renderer.length, 0, zeroZOrder ? 0 : -9 );
            }
            // The renderer gets its data before it is listed and announced, so itemRendererAdded
            // listeners see a filled renderer.
            renderer.setData( data );
            itemRenderers.Add( renderer );
            itemRendererAdded.dispatch( renderer );
            // redrawList adds up this returned length to get the content length.
            return renderer.length;
        }
        
        public virtual ItemRenderer currentItem { 
            get { 
                return this._currentItem;
            }
        }
        
        public virtual int currentPosition {
            // Reads the scroller's live index, which can run ahead of currentItem until the next
            // OnScroll runs checkForItemChange.
            get { return this.scroller.CurrentItem; }
        }

        /// <summary>
        /// An index outside the list gives null and is ignored, so the cached item keeps its last
        /// valid value. With 5 renderers, an index of 5 or -1 changes nothing.
        /// </summary>
        public virtual void checkForItemChange( tk2dUIScrollableArea scroller ) {
            var old = _currentItem;
            var cur = scroller.CurrentItem;
            var newItem = ( cur < itemRenderers.Count && cur >= 0 ) ? itemRenderers[cur] : null;
            if ( old!=newItem && (newItem!=null) ) {
                this.itemRendererChanged.dispatch( old, newItem );
                _currentItem = newItem;
            }
        }
        
        public virtual void scrollToIndexInstantly( int position ) {
             this.scroller.ScrollInstantlyToItemAt( position );
        }
        public virtual System.Collections.IEnumerator scrollToIndex( int position ) {
            // Yields the scroll coroutine, so a calling coroutine resumes only after the scroll
            // finishes. autoScrollToIndex starts the same scroll without waiting.
            yield return this.scroller.StartCoroutine( this.scroller.ScrollToItemAt( position ) );
        }
        public virtual void autoScrollToIndex( int position ) {
            this.scroller.StartCoroutine( this.scroller.ScrollToItemAt( position ) );
        }
        public virtual void autoScrollToTileId( string tileId ) {
            // Linear search for the first entry whose id equals tileId by object.Equals; if none
            // matches, index ends at Length and nothing scrolls.
            var index = 0;
            for( ; index < this.tileData.Length; index++  ) {
                if( object.Equals( this.tileData[index].id, tileId ) ) {
                    break;
                }
            }
            if( index < this.tileData.Length ) {
                this.autoScrollToIndex( index );
            }
        }
        
        /// <summary>
        /// Renderer GameObjects are not destroyed here; the OnScroll handler is detached.
        /// Only the references are dropped.
        /// </summary>
        public virtual void dispose() {
            this.scroller.OnScroll -= this.checkForItemChange;
            // The null check lets dispose run again without failing on the cleared list.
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
