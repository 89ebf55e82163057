using System.Collections.Generic;

namespace Genesis.DataStructures.Graphs
{
	public partial class DirectedGraph
	{
		/**
		 * Collects the data of a node and of every node reachable from it, each node once
		 * \param oNode Node to start from
		 * \param loResult Data collected so far (appended to)
		 * \param lnVisited IDs of the nodes already collected
		 */
		private void GetNodeData( GraphNode oNode, List<object> loResult, List<int> lnVisited )
		{
			if( null == oNode || lnVisited.Contains( oNode.NodeID ) )
			{
				return;
			}

			lnVisited.Add( oNode.NodeID );
			loResult.Add( oNode.Data );

			foreach( GraphNode oNext in oNode.Neighbours )
			{
				GetNodeData( oNext, loResult, lnVisited );
			}
		}
	}
}
