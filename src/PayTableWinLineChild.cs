/*
 * Builds one pay-table entry for a single win line. It labels the entry with a one-based number
 * and moves it under the given root at unit scale. It then clones the template point image once
 * per reel in the line. Each clone goes into a grid under the entry, where the reel index picks
 * the column and the value stored for that reel picks the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayTableWinLineChild : MonoBehaviour {
    [SerializeField]
    private Image winPoint;
    [SerializeField]
    private Text numberText;
    [SerializeField]
    private Vector2 fixPosition;
    [SerializeField]
    private float fixSpace = 1.6f;
    public void SetupUI(int number, int[] line, Transform root, int rowCount, int reelCount) {
        numberText.text = (number + 1).ToString();
        gameObject.transform.SetParent(root);
        gameObject.transform.localScale = Vector3.one;

        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null)
            return;

        // The entry's own rect size is multiplied by the point's scale, not the entry's, and the
        // half of it used below moves the grid origin to the top-left corner.
        float totalWidthSize = rectTransform.rect.width * winPoint.transform.localScale.x;
        float totalHeightSize = rectTransform.rect.height * winPoint.transform.localScale.y;
        // Step between columns is the scaled point width plus fixSpace; for example a 20-wide
        // point at scale 1 gives 21.6.
        float pointWidthSpaceSize = winPoint.rectTransform.rect.width * winPoint.transform.localScale.x + fixSpace;
        float pointHeightSpaceSize = winPoint.rectTransform.rect.height * winPoint.transform.localScale.y + fixSpace;

        Vector3 position = new Vector3();
        for (int i = 0; i < line.Length; ++i) {
            int lineNum = line[i];
            position.x = pointWidthSpaceSize * i - totalWidthSize * 0.5f + fixPosition.x;
            // Y is negated so that a larger row value goes further down from the top edge; for
            // example row 2 with a 21.6 step sits 43.2 below the top before fixPosition is added.
            position.y = -pointHeightSpaceSize * lineNum + totalHeightSize * 0.5f + fixPosition.y;
            Image item = Instantiate(winPoint);
            item.transform.SetParent(transform);
            item.transform.localPosition = position;
            item.transform.localScale = winPoint.transform.localScale;
        }
    }
}
