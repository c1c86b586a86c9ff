// Stand-in for I2 Localization's generated ScriptLocalization: one property per term the game reads, each looked up in the current language.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string AbondonedByTailor { get { return LocalizationManager.GetTranslation("AbondonedByTailor"); } }
        public static string BowToMe { get { return LocalizationManager.GetTranslation("BowToMe"); } }
        public static string CannotKillAlreadyDead { get { return LocalizationManager.GetTranslation("CannotKillAlreadyDead"); } }
        public static string ChallengeMeEmbraceDefeat { get { return LocalizationManager.GetTranslation("ChallengeMeEmbraceDefeat"); } }
        public static string DidNotCollectButtons { get { return LocalizationManager.GetTranslation("DidNotCollectButtons"); } }
        public static string DidNotCollectElements { get { return LocalizationManager.GetTranslation("DidNotCollectElements"); } }
        public static string DidNotReachClearPackets { get { return LocalizationManager.GetTranslation("DidNotReachClearPackets"); } }
        public static string DidNotReachTargetScore { get { return LocalizationManager.GetTranslation("DidNotReachTargetScore"); } }
        public static string FreeGift { get { return LocalizationManager.GetTranslation("FreeGift"); } }
        public static string Game_Completed { get { return LocalizationManager.GetTranslation("Game_Completed"); } }
        public static string Level_ { get { return LocalizationManager.GetTranslation("Level_"); } }
        public static string LivesFullContinue { get { return LocalizationManager.GetTranslation("LivesFullContinue"); } }
        public static string LostToCptButtons { get { return LocalizationManager.GetTranslation("LostToCptButtons"); } }
        public static string LostToKingPin { get { return LocalizationManager.GetTranslation("LostToKingPin"); } }
        public static string LostToNeedles { get { return LocalizationManager.GetTranslation("LostToNeedles"); } }
        public static string LostToReaper { get { return LocalizationManager.GetTranslation("LostToReaper"); } }
        public static string MasterTailorWouldBeProud { get { return LocalizationManager.GetTranslation("MasterTailorWouldBeProud"); } }
        public static string MovesLeft { get { return LocalizationManager.GetTranslation("MovesLeft"); } }
        public static string NextLifeWill { get { return LocalizationManager.GetTranslation("NextLifeWill"); } }
        public static string NoAds { get { return LocalizationManager.GetTranslation("NoAds"); } }
        public static string OutOfMoves { get { return LocalizationManager.GetTranslation("OutOfMoves"); } }
        public static string OutOfTime { get { return LocalizationManager.GetTranslation("OutOfTime"); } }
        public static string PaybackTime { get { return LocalizationManager.GetTranslation("PaybackTime"); } }
        public static string PowerUpsAreThereForReason { get { return LocalizationManager.GetTranslation("PowerUpsAreThereForReason"); } }
        public static string RatherBePirate { get { return LocalizationManager.GetTranslation("RatherBePirate"); } }
        public static string ReachedCloseToShip { get { return LocalizationManager.GetTranslation("ReachedCloseToShip"); } }
        public static string RevengeBestServed { get { return LocalizationManager.GetTranslation("RevengeBestServed"); } }
        public static string Score { get { return LocalizationManager.GetTranslation("Score"); } }
        public static string SeeThosePowerUps { get { return LocalizationManager.GetTranslation("SeeThosePowerUps"); } }
        public static string ShatterExistence { get { return LocalizationManager.GetTranslation("ShatterExistence"); } }
        public static string StealFromTailor { get { return LocalizationManager.GetTranslation("StealFromTailor"); } }
        public static string StitchAwayDreams { get { return LocalizationManager.GetTranslation("StitchAwayDreams"); } }
        public static string StitchTogetherOnceForAll { get { return LocalizationManager.GetTranslation("StitchTogetherOnceForAll"); } }
        public static string StitchingUpYourData { get { return LocalizationManager.GetTranslation("StitchingUpYourData"); } }
        public static string TheyCallMeDarkness { get { return LocalizationManager.GetTranslation("TheyCallMeDarkness"); } }
        public static string ThisOfferIsActive { get { return LocalizationManager.GetTranslation("ThisOfferIsActive"); } }
        public static string TimeLeft { get { return LocalizationManager.GetTranslation("TimeLeft"); } }
        public static string TookAwayEyes { get { return LocalizationManager.GetTranslation("TookAwayEyes"); } }
        public static string TryAgain { get { return LocalizationManager.GetTranslation("TryAgain"); } }
        public static string UseColorBomb { get { return LocalizationManager.GetTranslation("UseColorBomb"); } }
        public static string UseInterchanger { get { return LocalizationManager.GetTranslation("UseInterchanger"); } }
        public static string UsePick { get { return LocalizationManager.GetTranslation("UsePick"); } }
        public static string UseShuffler { get { return LocalizationManager.GetTranslation("UseShuffler"); } }
        public static string WalkThePlank { get { return LocalizationManager.GetTranslation("WalkThePlank"); } }
        public static string WatchAdFreeGift { get { return LocalizationManager.GetTranslation("WatchAdFreeGift"); } }
        public static string YouAreInMyTeriory { get { return LocalizationManager.GetTranslation("YouAreInMyTeriory"); } }
        public static string YourLivesAreFull { get { return LocalizationManager.GetTranslation("YourLivesAreFull"); } }
        public static string hrs { get { return LocalizationManager.GetTranslation("hrs"); } }
    }
}
