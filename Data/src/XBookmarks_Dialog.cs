/// <summary>
/// Provides the texts of the bookmark dialog as read-only string properties, one per label, prompt
/// or message. Each getter looks up a fixed "id"-prefixed key in the shared Language.listId table
/// and casts the result to string. The class keeps no state, so its instances are interchangeable
/// and the properties can be read in any order. Because nothing is cached, a read always returns
/// what the table holds at that moment.
/// </summary>
public class XBookmarks_Dialog
{
    public string ChooseBookmarkColour
    {
        get
        {
            // Any problem with this entry, such as a value that is not a string, only shows up
            // when the property is read, since creating the object does no lookup.
            return (string)Language.listId["id934"];
        }
    }

    public string Level
    {
        get
        {
            // Level (id1115) and LocationLevel (id935) read different entries, so the two labels
            // can be worded differently.
            return (string)Language.listId["id1115"];
        }
    }

    public string LocationLevel
    {
        get
        {
            return (string)Language.listId["id935"];
        }
    }

    public string AddBookmark
    {
        get
        {
            return (string)Language.listId["id939"];
        }
    }

    public string QuantityOfResourse
    {
        get
        {
            return (string)Language.listId["id936"];
        }
    }

    public string DeleteBookmark
    {
        get
        {
            return (string)Language.listId["id940"];
        }
    }

    public string YourComment
    {
        get
        {
            return (string)Language.listId["id932"];
        }
    }

    public string Bookmarks
    {
        get
        {
            return (string)Language.listId["id924"];
        }
    }

    public string YourCommentMax40
    {
        get
        {
            // Only the text is returned here; no limit on comment length is applied by this
            // property.
            return (string)Language.listId["id933"];
        }
    }

    public string YouSureDeleteBookmark
    {
        get
        {
            // No deletion happens here; the getter only hands back the confirmation text.
            return (string)Language.listId["id941"];
        }
    }

    public string EnteredWrongCoordinates
    {
        get
        {
            return (string)Language.listId["id929"];
        }
    }

    public string NoBookmarkMatchesParameters
    {
        get
        {
            return (string)Language.listId["id925"];
        }
    }

    public string EnterCoordinates
    {
        get
        {
            return (string)Language.listId["id928"];
        }
    }

    public string All
    {
        get
        {
            return (string)Language.listId["id927"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id1116"];
        }
    }

    public string YouCanChangeCommentAndColour
    {
        get
        {
            return (string)Language.listId["id930"];
        }
    }

    public string ThereIsNot
    {
        get
        {
            return (string)Language.listId["id1117"];
        }
    }

    public string Comment
    {
        get
        {
            // Comment, Coordinates and ColourOfBookmark use keys id2805 to id2807, apart from the
            // id924 to id941 block that most other bookmark texts use; changing a key changes
            // which table entry is shown.
            return (string)Language.listId["id2806"];
        }
    }

    public string Coordinates
    {
        get
        {
            return (string)Language.listId["id2805"];
        }
    }

    public string ToAddBookmark
    {
        get
        {
            return (string)Language.listId["id2316"];
        }
    }

    public string Location
    {
        get
        {
            return (string)Language.listId["id931"];
        }
    }

    public string Alliance
    {
        get
        {
            return (string)Language.listId["id1118"];
        }
    }

    public string ThisIsYourCity
    {
        get
        {
            return (string)Language.listId["id1114"];
        }
    }

    public string NoBookmarksAreMade
    {
        get
        {
            return (string)Language.listId["id926"];
        }
    }

    public string GoToCoordinates
    {
        get
        {
            return (string)Language.listId["id937"];
        }
    }

    public string YouCanAddYourCommentToBookmark
    {
        get
        {
            return (string)Language.listId["id2875"];
        }
    }

    public string EditBookmark
    {
        get
        {
            return (string)Language.listId["id938"];
        }
    }

    public string AttachBookmark
    {
        get
        {
            return (string)Language.listId["id1087"];
        }
    }

    public string ColourOfBookmark
    {
        get
        {
            // This is a separate entry from ChooseBookmarkColour (id934), so the heading and the
            // prompt about colour can differ.
            return (string)Language.listId["id2807"];
        }
    }

    public string YouCanAddBookmarkAndComment
    {
        get
        {
            return (string)Language.listId["id1084"];
        }
    }
}
