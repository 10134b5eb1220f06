/// <summary>
/// Builds a JSON array of Language.listId values on the first read of Title and returns that cached
/// array afterwards.
/// </summary>
public class XTasks {
    private SimpleJson.JSONArray _Title;

    public SimpleJson.JSONArray Title {
        get {
            if(_Title != null)
                return _Title;
            _Title = new SimpleJson.JSONArray();
            // Both bounds are inclusive, so keys id1307 through id1685 add 379 entries in
            // ascending order.
            for(int id = 1307; id <= 1685; id++)
                _Title.Add(Language.listId["id" + id]);
            return _Title;
        }
    }
}
