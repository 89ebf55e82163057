/*
 * Server test that plays a fixed run of spins after a session-token login. run gives the partner
 * token to the client and calls GetSessionToken. Each client event then triggers the next step:
 * login, game init, then the first spin. Every completed spin requests another until NumberOfSpins
 * is reached, when the test finishes and unhooks itself.
 */
using Genesis.M4.Web.Client;
using Genesis.M4.Events;
using Genesis.M4.BusinessLogic;
using System;
using Genesis.UnitTests.Server;
using UnityEngine;
public class MirrorMagicTest : ServerTest
{
	public string InitURL;
	public string PartnerToken;
	
	private bool m_bFinsihed;
	
	private EvsaVoClient m_oClient;
	
	private int m_nSpinsCompleted;
	public MirrorMagicTest(){}
	
	public override string GameID
	{
		get
		{
			return string.Empty;
		}
	}
	
	public override int NumberOfSpins
	{
		get
		{
			return 100;
		}
	}
	
	public override float ExpectedRTP
	{
		get
		{
			return 97.00f;
		}
	}
	
	public override bool IsFinished
	{
		get
		{
			return m_bFinsihed;
		}
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
	}
	
	
	public override void run(M4GamePlayClient client)
	{
		// Only works with a EvsaVoClient; any other client returns without starting, so
		// IsFinished stays false.
		if(!(client is EvsaVoClient))
		{
			return;
		}
		
		m_nSpinsCompleted = 0;
		m_oClient = (EvsaVoClient)client;
		m_oClient.partnerToken = PartnerToken;
		
		m_oClient.login += new EventHandler<System.EventArgs>(OnLogin);
		m_oClient.init += new EventHandler<InitEvent>(OnInit);
		m_oClient.spinCompleted += new EventHandler<SpinResponseEvent>(OnSpinCompleted);
		
		m_oClient.GameID = 1;
		
		m_oClient.SessionTokenValid += new EventHandler<System.EventArgs>(OnGetSessionToken);
		
		m_oClient.GetSessionToken();
	}
	
	void OnGetSessionToken(object sender, System.EventArgs e)
	{
		// Removing a freshly built delegate works because delegates for the same method on the
		// same object compare equal, so this handler runs once.
		m_oClient.SessionTokenValid -= new EventHandler<System.EventArgs>(OnGetSessionToken);
		m_oClient.Login();
	}
	
	private void OnLogin(object sender, System.EventArgs e)
	{
		m_oClient.InitGame( InitURL );
	}
	
	private void OnInit(object sender, System.EventArgs e)
	{
		SpinRequest spinRequest = new SpinRequest();
		// The first spin bets 25; every later spin from OnSpinCompleted bets 1000.
		spinRequest.Bet = 25;
		spinRequest.Lines = 0;
		m_oClient.Spin(spinRequest);
	}	
	private void OnSpinCompleted(object sender, SpinResponseEvent e)
	{
		m_nSpinsCompleted++;
		
		// With NumberOfSpins 100, the spin from OnInit plus 99 from here make 100. The 100th
		// completion sets the flag, so no further spin is sent.
		if(m_nSpinsCompleted == NumberOfSpins)
		{
			m_bFinsihed = true;
			// Its handlers go with it, so the next test on the shared client plays its own game.
			m_oClient.login -= new EventHandler<System.EventArgs>(OnLogin);
			m_oClient.init -= new EventHandler<InitEvent>(OnInit);
			m_oClient.spinCompleted -= new EventHandler<SpinResponseEvent>(OnSpinCompleted);
		}
		
		if(!m_bFinsihed)
		{
			SpinRequest spinRequest = new SpinRequest();
			spinRequest.Bet = 1000;
			spinRequest.Lines = 0;
			m_oClient.Spin(spinRequest);
		}
	}
}
