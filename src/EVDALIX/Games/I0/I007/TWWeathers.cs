/*
 * Maps weather strings to E_Weather with exact, case-sensitive matches; any other string,
 * including null, gives eUnKnow.
 */
using UnityEngine;


namespace EVDALIX.Games.I0.I007
{
	public class TWWeathers 
	{
		public enum E_Weather
		{
			eUnKnow,
			eSunny,
			eWindy,
			eSnowing,
			eRaining
		}

		public static E_Weather GetWeather(string strWeather)
		{
			switch (strWeather) {
			case "Windy": return E_Weather.eWindy;
			case "Sunny": return E_Weather.eSunny;
			case "Rain": return E_Weather.eRaining;
			case "Snow": return E_Weather.eSnowing;
			}
			return E_Weather.eUnKnow;
		}
	}
}
