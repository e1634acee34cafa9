// Reward types of GameReward.rewardType (3 is a card, as in OnResourceChange).
public enum FormatRewardType {
	RT_Card = 3,
}
