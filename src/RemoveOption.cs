/*
 * Enumerates three removal choices: delete, move, or move to a board.
 */
using Android.Database.Sqlite;
using Mono.Data.Sqlite;

namespace RensaVan
{
    public enum RemoveOption
    {
        Delete,
        Move,
        MoveToBoard
    }
}
