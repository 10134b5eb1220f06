/// <summary>
/// Provides the texts shown for a building: construction and improvement costs, rewards and
/// requirements, progress and cancel prompts, and removal options. Every member is a read-only
/// property whose getter reads a fixed key from Language.listId and casts the value to string, so
/// the class holds no state. Nothing is cached, so each read reflects the table's current contents.
/// Prices, levels and conditions mentioned in these texts are not computed or checked here.
/// </summary>
public class XBuildingInfo
{
    public string ImproveForGold
    {
        get
        {
            // ImproveForGold (id1083) and ImproveForResources (id949) are distinct entries, as are
            // BuildForGold (id1082) and BuildForResources (id948).
            return (string)Language.listId["id1083"];
        }
    }

    public string BuildingRemoval
    {
        get
        {
            return (string)Language.listId["id1194"];
        }
    }

    public string BuildingsConstructionInProgress
    {
        get
        {
            return (string)Language.listId["id1068"];
        }
    }

    public string ResearchLevel
    {
        get
        {
            return (string)Language.listId["id946"];
        }
    }

    public string ReachedMaxLevelOfBuilding
    {
        get
        {
            return (string)Language.listId["id2862"];
        }
    }

    public string Building
    {
        get
        {
            return (string)Language.listId["id861"];
        }
    }

    public string CostOfImprove
    {
        get
        {
            return (string)Language.listId["id950"];
        }
    }

    public string YouCanRemoveBuilding
    {
        get
        {
            return (string)Language.listId["id860"];
        }
    }

    public string BuildForResources
    {
        get
        {
            return (string)Language.listId["id948"];
        }
    }

    public string BuildingLevel
    {
        get
        {
            return (string)Language.listId["id859"];
        }
    }

    public string ProgressOfPerformance
    {
        get
        {
            return (string)Language.listId["id2342"];
        }
    }

    public string UseTorchToDestroyBuildingImmediately
    {
        get
        {
            return (string)Language.listId["id1198"];
        }
    }

    public string RewardBuild
    {
        get
        {
            return (string)Language.listId["id857"];
        }
    }

    public string YouCantRemoveLastBarrack
    {
        get
        {
            // Returning this message does not enforce the rule it states; the getter only reads
            // the text.
            return (string)Language.listId["id962"];
        }
    }

    public string YouSureToCancelBuildingsRemoval
    {
        get
        {
            // The two cancel confirmations, for removal (id1072) and for improvement (id1478's
            // neighbour id1071), are separate entries, so each can be reworded alone.
            return (string)Language.listId["id1072"];
        }
    }

    public string ImproveForResources
    {
        get
        {
            return (string)Language.listId["id949"];
        }
    }

    public string LevelOfBuilding
    {
        get
        {
            return (string)Language.listId["id862"];
        }
    }

    public string Disassemble
    {
        get
        {
            // Disassemble (id1196) and Destroy (id1195) read adjacent but different keys, so they
            // are distinct labels.
            return (string)Language.listId["id1196"];
        }
    }

    public string BuildForGold
    {
        get
        {
            return (string)Language.listId["id1082"];
        }
    }

    public string PlayerHas
    {
        get
        {
            return (string)Language.listId["id1197"];
        }
    }

    public string BuildingsRemovalInProgress
    {
        get
        {
            return (string)Language.listId["id1070"];
        }
    }

    public string CostOfConstraction
    {
        get
        {
            return (string)Language.listId["id947"];
        }
    }

    public string DisassembleBuildingForFreeTwiceFasterThanItWasBuilt
    {
        get
        {
            // The speed and price stated in this text are only words; no duration or cost is
            // derived in this class.
            return (string)Language.listId["id1199"];
        }
    }

    public string YouSureToCancelBuildingsImprovement
    {
        get
        {
            return (string)Language.listId["id1071"];
        }
    }

    public string RewardImprove
    {
        get
        {
            return (string)Language.listId["id858"];
        }
    }

    public string RequirementImprove
    {
        get
        {
            return (string)Language.listId["id855"];
        }
    }

    public string BuildingsImprovementInProgress
    {
        get
        {
            return (string)Language.listId["id1069"];
        }
    }

    public string BuildingNIsntConstructedYet
    {
        get
        {
            return (string)Language.listId["id3155"];
        }
    }

    public string YouHave
    {
        get
        {
            return (string)Language.listId["id6804"];
        }
    }

    public string Destroy
    {
        get
        {
            return (string)Language.listId["id1195"];
        }
    }
}
