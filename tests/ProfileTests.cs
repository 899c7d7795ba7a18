/*
 * Checks that LocalUser.Save and LoadArchive round-trip the saved fields through archive.json in a
 * new data folder. Keys absent from the file leave the in-memory values as they were.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ArchiveRoundTripsThroughUserEncodeDecodeAndMissingKeysKeepTheirValue()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var user = LocalUser.Instance;
        (user.level, user.stars, user.nickName, user.gem, user.life) = (7, 12, "Ann", 30, 2);
        user.lifeTimer.endTimeStamp = 1000;
        user.shopOfferInfo = new ShopOfferInfo { hasBought = true, offerTimer = new Timer { endTimeStamp = 2000 } };
        user.Save();

        (user.level, user.stars, user.nickName, user.gem, user.life) = (0, 0, "", 0, 0);
        user.lifeTimer.endTimeStamp = 0;
        user.shopOfferInfo = new ShopOfferInfo();
        user.LoadArchive();
        Assert.Equal((7, 12, "Ann", 30, 2, 1000L), (user.level, user.stars, user.nickName, user.gem, user.life, user.lifeTimer.endTimeStamp));
        Assert.Equal((true, 2000L), (user.shopOfferInfo.hasBought, user.shopOfferInfo.offerTimer.endTimeStamp));

        // An archive holding only stars changes stars to 3 and keeps the level, name, gems and
        // life from memory.
        File.WriteAllText(Play.ArchivePath, "{\"stars\": 3}");
        user.LoadArchive();
        Assert.Equal((7, 3, "Ann", 30, 2), (user.level, user.stars, user.nickName, user.gem, user.life));

        // With no archive file at all, life takes LobbyMeta.maxLife, set here to 5.
        File.Delete(Play.ArchivePath);
        LobbyMeta.maxLife = 5;
        user.LoadArchive();
        Assert.Equal(5, user.life);
    }
}
