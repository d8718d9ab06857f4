/*
 * Lets one underground item span several cells: Attach records each cell and seats the object
 * under it at underground depth, and Eject releases the cells one by one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Match3Item_Underground : Match3Item {

	private List<Match3Cell> cells = null;
	private bool hasPivot = false;
	private Vector3 pivotPlace;

	public Match3Item_Underground() : base() {

	}

	public void Attach(Match3Cell cellTo) {

		if( cells == null ) {
			cells = new List<Match3Cell>();
		}

		if( ! cells.Contains( cellTo ) ) {
			cells.Add( cellTo );
			item.transform.parent = cellTo.cell.transform;

			Vector3 pos = item.transform.localPosition;
			item.transform.localPosition = new Vector3( pos.x, pos.y, Match3Cell.UNDEGROUND_PLACE.z );
		}
	}

	public Match3Item Eject(Match3Cell cellFrom) {
		if( cells != null && cells.Count > 0 ) {
			if( cells.Contains( cellFrom ) ) {
				cells.Remove( cellFrom );

				if( cells != null && cells.Count > 0 ) {
					item.transform.parent = cells[ 0 ].cell.transform;
				}
				else {
					item.transform.parent = cellFrom.cell.transform.parent;
				}
			}

			// Returns null while other cells remain. With two cells attached, the first Eject
			// returns null and the second returns this.
			if( cells.Count > 0 ) return null;
		}
		return this;
	}
}
