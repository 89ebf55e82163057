/*
 * QA tool that builds a grid of dropdowns for picking the symbol of each reel cell and hands the
 * chosen layout to the demo controller. Awake clones the template dropdown up to iRow × iColumns
 * cells, lays them out column by column, and collects each cell's result label. An on-screen
 * button opens the panel. OnQASpin closes it, reads the labels in the same column-major order and
 * passes them on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Genesis.Demo.NGUI;

public class QAPanel : MonoBehaviour
{
    [SerializeField]
    private int iRow;
    [SerializeField]
    private int iColumns;
    [SerializeField]
    private Dropdown.OptionData[] strSymbolIds;
    [SerializeField]
    private GameObject symDropdown;
    [SerializeField]
    private NGUIDemoController DemoController;
    [SerializeField]
    private GameObject mainPanel;

    Text[] textResults;

    // Use this for initialization
    void Awake()
    {
        if (symDropdown != null && strSymbolIds != null)
        {
            // Options are added to the template before cloning, so every clone gets the same list.
            symDropdown.GetComponent<Dropdown>().options.AddRange(strSymbolIds);

            // Slot 0 is the template itself; the clones fill slots 1 to n−1.
            textResults = new Text[iRow * iColumns];

            textResults[0] = symDropdown.transform.Find("LabelResult").GetComponent<Text>();


            RectTransform rect_transform = symDropdown.GetComponent<RectTransform>();

            float x = rect_transform.anchoredPosition.x;
            float y = rect_transform.anchoredPosition.y;
            float w = rect_transform.sizeDelta.x;
            float h = rect_transform.sizeDelta.y;

            for (int i = 1; i < iRow * iColumns; i++)
            {
                GameObject newsymDropdown = Instantiate(symDropdown) as GameObject;
                if (null == newsymDropdown)
                    continue;

                // Every clone is parented to mainPanel. Scale is reset to 1 because SetParent
                // keeps the world transform by default, which can change the local scale.
                newsymDropdown.transform.SetParent(mainPanel.transform);
                rect_transform = newsymDropdown.GetComponent<RectTransform>();


                rect_transform.localScale = new Vector3(1, 1, 1);


                // Cells fill down a column before moving right. With iRow 3, i = 4 gives row 1,
                // column 1, placed at (x + w, y − h). This order matches the iCols * iRow + iRows
                // reading in OnQASpin.
                int irow = i % iRow;
                int icolumn = i / iRow;

                rect_transform.anchoredPosition = new Vector2(x + (w * icolumn), y - (h * irow));

                textResults[i] = newsymDropdown.transform.Find("LabelResult").GetComponent<Text>();
            }
        }
        else
        {

        }

        // The panel starts hidden even when the grid was not built.
        setMainPanelActive(false);
    }

    public void OnQASpin()
    {
        setMainPanelActive(false);
        if (textResults != null)
        {
            // Nothing is sent when the grid was never built, because textResults stays null if the
            // template or options are missing.
            if (textResults.Length >= iColumns * iRow)
            {
                List<List<string>> strSpins = new List<List<string>>();

                for (int iCols = 0; iCols < iColumns; iCols++)
                {
                    List<string> strColumns = new List<string>();
                    for (int iRows = 0; iRows < iRow; iRows++)
                    {
                        // Each inner list holds one column's rows from top to bottom.
                        strColumns.Add(textResults[iCols * iRow + iRows].text);
                    }
                    strSpins.Add(strColumns);
                }

                if (null != DemoController)
                {
                    DemoController.SetActiveGaff(strSpins);
                }
            }
            else
            {
            }
        }
    }

    public void setMainPanelActive(bool isActive)
    {
        if (mainPanel != null)
        {
            mainPanel.SetActive(isActive);
        }
    }

    void OnGUI()
    {
        // This IMGUI button is drawn at a fixed screen rectangle every GUI pass and can only open
        // the panel.
        if (GUI.Button(new Rect(10, 100, 80, 30), "QA"))
        {
            setMainPanelActive(true);
        }
    }
}
