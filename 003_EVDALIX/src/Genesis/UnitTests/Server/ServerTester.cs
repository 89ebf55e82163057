using System.Collections;
using System.Collections.Generic;
using Genesis.M4.Web.Client;
using Genesis.M4.BusinessLogic;
using Genesis.UnitTests.Server;

using UnityEngine;
namespace Genesis.UnitTests.Server
{
	[AddComponentMenu("Genesis/Unit Tests/Server Tester")]
	public class ServerTester : MonoBehaviour
	{
		public M4GamePlayClient M4Client;
		public List<ServerTest> TestsToRun;
		
		void Start()
		{
			run();
		}
		
		void Update()
		{
		}
		
		public void run()
		{
			StartCoroutine(runAllTests());
		}
		
		/// <summary>
		/// Runs tests one after another, polling once per frame; a test that never finishes blocks
		/// the rest.
		/// </summary>
		IEnumerator runAllTests()
		{
			foreach( ServerTest serverTest in TestsToRun )
			{
				// All tests share the same client, so handlers subscribed by earlier tests stay
				// attached.
				serverTest.run( M4Client );
				while( !serverTest.IsFinished )
				{
					yield return null;
				}
			}
		}
		
	}
}
