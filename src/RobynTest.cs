/*
 * Server test that logs in with fixed credentials, initialises the game at InitURL, and bets 1000
 * a spin until NumberOfSpins spins complete. It then sets IsFinished and unhooks its handlers,
 * with each client event starting the next step.
 */
using Genesis.M4.Web.Client;
using Genesis.M4.Events;
using Genesis.M4.BusinessLogic;
using System;
using Genesis.UnitTests.Server;
using UnityEngine;
public class RobynTest : ServerTest
{
	public string InitURL;
	public string PartnerToken;
	
	
	private bool m_bFinsihed;
	
	private M4GamePlayClient m_oClient;
	
	private int m_nSpinsCompleted;
	public RobynTest(){}
	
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
		m_nSpinsCompleted = 0;
		m_oClient = client;
		m_oClient.partnerToken = PartnerToken;
		
		m_oClient = client;
		
		// Handlers are attached before Login so the login event reaches OnLogin.
		m_oClient.login += new EventHandler<System.EventArgs>(OnLogin);
		m_oClient.init += new EventHandler<InitEvent>(OnInit);
		m_oClient.spinCompleted += new EventHandler<SpinResponseEvent>(OnSpinCompleted);
		
		m_oClient.userName = "test";
		m_oClient.password = "test";
		m_oClient.Login();
	}
	
	private void OnLogin(object sender, System.EventArgs e)
	{
		m_oClient.InitGame( InitURL );
	}
	
	/// <summary>
	/// The parameter is EventArgs, which an EventHandler&lt;InitEvent&gt; accepts because delegate
	/// parameters may be less derived.
	/// </summary>
	private void OnInit(object sender, System.EventArgs e)
	{
		SpinRequest spinRequest = new SpinRequest();
		spinRequest.Bet = 1000;
		spinRequest.Lines = 0;
		m_oClient.Spin(spinRequest);
	}	
	private void OnSpinCompleted(object sender, SpinResponseEvent e)
	{
		m_nSpinsCompleted++;
		
		// The 100th completion sets the flag before the check below, so exactly 100 spins are
		// requested: one from OnInit and 99 from here.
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
