// What moves a Reconstrain on to its next constraint: a Reparenter detaching the part, the part
// reaching a limit of its current constraint, or a linked part coming off.
public enum ConstraintCondition
{
	Detach,
	Disassembled,
	LinkedDisassemble
}
