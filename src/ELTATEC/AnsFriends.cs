namespace ELTATEC
{
	/// <summary>
	/// フレンドカテゴリーンの回答だよ！
	/// </summary>
	public class AnsFriends : IAnswer
	{
		#region フィールド

		/// <summary>
		/// メッセージタイプ
		/// </summary>
		private AnsMessageType MessageType_;

		/// <summary>
		/// メッセージカテゴリー
		/// </summary>
		private MessageCategory MessageCategory_;

		/// <summary>
		/// リクエストキー
		/// </summary>
		private RequestKey requestKey;

		#endregion


		#region コンストラクタ

		/// <summary>	
		/// コンストラクタ
		/// </summary>
		/// <param name="Type">フレンドカテゴリーの回答メッセージタイプを設定してね！</param>
		public AnsFriends ( AnsMessageType Type )
		{
			// The type is kept as passed; nothing here checks that it is a friends answer type.
			MessageType_ = Type;
			MessageCategory_ = MessageCategory.FriendsToClient;
		}

		#endregion


		#region プロパティ

		/// <summary>
		/// メッセージタイプのプロパティ
		/// </summary>
		public AnsMessageType MessageType
		{
			get { return MessageType_; }
		}


		/// <summary>
		/// メッセージカテゴリープロパティ
		/// </summary>
		public MessageCategory Category
		{
			// Always reports FriendsToClient, whatever type the constructor received.
			get { return MessageCategory.FriendsToClient; }
		}


		/// <summary>
		/// RequestKeyのプロパティ
		/// </summary>
		public RequestKey Key
		{
			// The constructor never sets the key, so it stays at its default until a caller
			// assigns the key of the request this answers.
			get { return requestKey; }
			set { requestKey = value; }
		}
		
		#endregion
	}
}
