using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Genesis.DataStructures.Graphs
{
	/**
	 * Class encapsulating a graph node
	 */
	public class GraphNode
	{
		//--------------------------------
		private int									m_nID;									/**< Node ID */
		private object								m_oData;								/**< Data contained in the node */
		private Dictionary<string, GraphNode>		m_dictNeighbours;						/**< Exit connections by key */

		/// <summary>
		/// Shared across all graphs; IDs are unique per process, e.g. the third node created
		/// anywhere gets ID 2.
		/// </summary>
		private static int 			NodeCounter			= 0;								/**< Node ID counter */

		/**
		 * Sets the node ID
		 * \param oData The data that is contained in the node
		 */
		public GraphNode( object oData )
		{
			m_oData			= oData;
			// Post-increment: the first node gets ID 0.
			m_nID 			= NodeCounter++;
			m_dictNeighbours = new Dictionary<string, GraphNode>();
		}

		/**
		 * Returns the data contained in the node
		 */
		public object Data			{ get { return m_oData; } }
		/**
		 * Returns the node ID
		 */
		public int NodeID			{ get { return m_nID; } }

		/**
		 * Returns the enumeration of neighbour nodes
		 */
		public IEnumerable< GraphNode > Neighbours
		{ 
			// Always a live view of the connection values, since the dictionary is set in the
			// constructor.
			get
			{
				//No exit?
				if( null == m_dictNeighbours )
					return null;

				//Return neighbours
				return m_dictNeighbours.Values;
			}
		}


		/**
		 * Sets the connection between this node and the given node. This connection will not have any data, just the type of request.
		 * To use this maybe overrode to store a float value and return it with GetNextNode()
		 * \param sKey Type of connection
		 * \param oNode Node to connect to
		 */
		public void AddConnection( string sKey, GraphNode oNode )
		{
			// Dictionary.Add throws on a duplicate key, so each key leads to exactly one node.
			m_dictNeighbours.Add( sKey, oNode );
		}
		/*
		 * Returns the next node based on the type of exit request given
		 * \param sKey The exit socket key
		 */
		public GraphNode GetNextNode( string sKey )
		{
			//Found?
			if( (null != m_dictNeighbours) && m_dictNeighbours.ContainsKey( sKey ) )
				return m_dictNeighbours[sKey];
			// Null for an unknown key instead of throwing.
			return null;
		}
	}
}
