/*
 * Stacks the child layout items in a row or column inside the container's bounds. DoChildLayout
 * first sizes the items: fixed items keep their own extent, percentage items take a share of the
 * remaining percentage, and the others split what is left by proportion. It then places each item
 * in order, sets its world-space bounds, and totals innerSize.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUILayoutContainerSizer")]
public class tk2dUILayoutContainerSizer : tk2dUILayoutContainer
{
	public bool horizontal = false;
	public bool expand = true;
	public Vector2 margin = Vector2.zero;
	public float spacing = 0.0f;
	
	protected override void DoChildLayout()
	{
		int numItems = layoutItems.Count;
		if (numItems == 0)
			return;
		
		// The usable length is the axis length minus both margins and all gaps. For example, a
		// width of 100, a margin of 5, a spacing of 2 and three items give 100 - 10 - 4 = 86.
		float totalSize = (horizontal?(bMax.x - bMin.x):(bMax.y - bMin.y)) - 2 * ((horizontal)?margin.x:margin.y);
		totalSize -= spacing * (numItems - 1);
		float remainingPercentSize = 1;
		float remainingSize = totalSize;
		
		float remainingProportion = 0;
		
		float[] itemSizes = new float[numItems];
		

		tk2dUILayoutItem layoutItem = null;

		for (int i = 0; i < numItems; ++i) {
			
			layoutItem = layoutItems[i];
			if (layoutItem.fixedSize) {
				itemSizes[i] = (horizontal)?(layoutItem.layout.bMax.x - layoutItem.layout.bMin.x):(layoutItem.layout.bMax.y - layoutItem.layout.bMin.y);
				remainingSize -= itemSizes[i];
			}
			else if (layoutItem.fillPercentage > 0) {
				// Percentages compound on what is left, so two items at 50 take 0.5 and then 0.25
				// of totalSize.
				float percent = (remainingPercentSize * layoutItem.fillPercentage / 100.0f);
				itemSizes[i] = totalSize * percent;
				remainingSize -= itemSizes[i];
				remainingPercentSize -= percent;
			}
			else {
				remainingProportion += layoutItem.sizeProportion;
			}
		}
		
		for (int i = 0; i < numItems; ++i) {
			
			layoutItem = layoutItems[i];
			if (!layoutItem.fixedSize && layoutItem.fillPercentage <= 0) {
				// This division only runs for proportional items, so it is reached only when
				// remainingProportion has been accumulated.
				itemSizes[i] = remainingSize * layoutItem.sizeProportion / remainingProportion;
			}
		}
		
		Vector3 newMin = Vector3.zero, newMax = Vector3.zero;
		float currentOffset = 0.0f;

		Matrix4x4 mtx = transform.localToWorldMatrix;
		if (horizontal) {
			// innerSize starts with the margins and spacing only, and each item's size is added to
			// it in the placement loop.
			innerSize = new Vector2(
				margin.x * 2 + spacing * (numItems - 1),
				bMax.y - bMin.y
				);
		} else {
			innerSize = new Vector2(
				bMax.x - bMin.x,
				margin.y * 2 + spacing * (numItems - 1)
				);
		}
		
		
		for (int i = 0; i < numItems; ++i) {

			layoutItem = layoutItems[i];
			
			// Brings the item into this container's local space so that, when expand is off, its
			// current cross-axis bounds can be kept.
			Matrix4x4 layoutTransform = transform.worldToLocalMatrix * layoutItem.gameObj.transform.localToWorldMatrix;
			
			
			if (horizontal) {
				if (expand) {
					newMin.y = bMin.y + margin.y;
					newMax.y = bMax.y - margin.y;
				}
				else {
					newMin.y = (layoutTransform.MultiplyPoint(layoutItem.layout.bMin)).y;
					newMax.y = (layoutTransform.MultiplyPoint(layoutItem.layout.bMax)).y;
				}
				
				newMin.x = bMin.x + margin.x + currentOffset;
				newMax.x = newMin.x + itemSizes[i];
			}
			else {
				if (expand) {
					newMin.x = bMin.x + margin.x;
					newMax.x = bMax.x - margin.x;
				}
				else {
					newMin.x = (layoutTransform.MultiplyPoint(layoutItem.layout.bMin)).x;
					newMax.x = (layoutTransform.MultiplyPoint(layoutItem.layout.bMax)).x;
				}
				
				// Vertical stacking runs top-down, so the first item sits just under the top
				// margin.
				newMax.y = bMax.y - margin.y - currentOffset;
				newMin.y = newMax.y - itemSizes[i];
			}
			
			layoutItem.layout.SetBounds(mtx.MultiplyPoint(newMin), mtx.MultiplyPoint(newMax));
			
			currentOffset += itemSizes[i] + spacing;
			
			if (horizontal) {
				innerSize.x += itemSizes[i];
			}
			else {
				innerSize.y += itemSizes[i];
			}
		}
	}
}
