// A part's progress. New parts start Assembled (0); a drag start or the first OnDisassemble makes
// it InProgress, the second Disassembled.
public enum DisassembleState
{
	Assembled,
	InProgress,
	Disassembled
}
