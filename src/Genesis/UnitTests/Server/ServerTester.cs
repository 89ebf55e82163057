/*
 * Runs each listed server test in turn on one shared client, starting when the component starts.
 * For each test it tallies spin events and waits frame by frame until the test finishes. It then
 * logs the measured return-to-player beside the expected figure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.Web.Client;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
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
		
		IEnumerator runAllTests()
		{
			foreach( ServerTest serverTest in TestsToRun )
			{
				// Each answer's bet is the balance before it less the balance after it, plus its win.
				long balance = 0, wagered = 0, won = 0;
				int spins = 0;
				EventHandler<InitEvent> started = delegate( object sender, InitEvent e ) { balance = e.response.Balance; };
				EventHandler<SpinResponseEvent> measured = delegate( object sender, SpinResponseEvent e )
				{
					long win = e.response.SpinResult.TotalWin;
					// For example, balance 1000, win 50 and new balance 1025 add 25 to wagered.
					wagered += balance + win - e.response.CurrentBalance;
					won += win;
					balance = e.response.CurrentBalance;
					Debug.Log( serverTest.name + ": spin " + ++spins + " win " + win + " balance " + balance );
				};
				// Handlers are attached before the test runs so no event it triggers is missed;
				// the totals live inside the loop, so each test starts from zero.
				M4Client.init += started;
				M4Client.spinCompleted += measured;

				serverTest.run( M4Client );
				while( !serverTest.IsFinished )
				{
					yield return null;
				}

				M4Client.init -= started;
				M4Client.spinCompleted -= measured;
				// With won 97 and wagered 100 this logs 97.00; nothing wagered logs 0.00 instead
				// of dividing by zero.
				Debug.Log( serverTest.name + ": " + spins + " spins, RTP " + ( wagered > 0 ? 100.0 * won / wagered : 0.0 ).ToString( "0.00" ) + "% (expected " + serverTest.ExpectedRTP + "%)" );
			}
		}
		
	}
}
