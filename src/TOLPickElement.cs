/*
 * Data for one bonus pick; of its fields, OnFeatureClicked reads only Prize.
 */
using EVDALIX;
	using UnityEngine;

    public class TOLPickElement
    {
    	public int Position;
    	public int Prize;

        public bool IsCollect;
        public bool IsContinue;
}
