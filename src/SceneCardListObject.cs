/*
 * Holds one row of a mixed list. ObjectType says what kind of row it is, and the row also carries
 * a title, a board beat number and, for card rows, the scene card. SceneCardsListAdapter uses
 * types 1, 2 and 3 to pick a layout.
 */
using System.Data.SqlClient;

namespace RensaVan
{
	public class SceneCardListObject
	{
		private int _objectType;
		private string _objectTitle;
		private short _boardBeatNumber;

		private SceneCard	_sceneCard;

		public SceneCardListObject()
		{
		}
		
		public int ObjectType
		{
			get {
				return _objectType;
			}
			set
			{
				_objectType = value;
			}
		}

		public string ObjectTitle
		{
			get {
				return _objectTitle;
			}
			set
			{
				_objectTitle = value;
			}
		}

		public short BoardBeatNumber
		{
			get {
				return _boardBeatNumber;
			}
			set
			{
				_boardBeatNumber = value;
			}
		}

		public SceneCard SceneCard
		{
			get {
				return _sceneCard;
			}
			set
			{
				_sceneCard = value;
			}
		}
		
	}
}
