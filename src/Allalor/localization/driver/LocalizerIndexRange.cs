/*
 * Describes an inclusive run of list indices, Start through End, found for a search in a section;
 * a new range starts at -1/-1 and not found, and Length is derived from the ends rather than
 * stored.
 */
namespace allalor.localization.driver
{
    public class LocalizerIndexRange
        {
            public LocalizerIndexRange()
            {
                this.Start = -1;
                this.End = -1;
                this.IsFound = false;
            }

            public string SectionName { get; set; }
            public string Search { get; set; }
            public int Start { get; set; }
            public int End { get; set; }
            public bool IsFound { get; set; }

            public int Length
            {
                get
                {
                    // When found, both ends count: Start 3 and End 5 give 3, equal ends give 1,
                    // and not found gives 0.
                    int Result = 1; //if IsFound=true then there is minimum 1 item
                    if (!this.IsFound) Result = 0;
                    else
                    {
                        if (this.End != this.Start) Result = (this.End - this.Start) + 1;
                    }

                    return Result;
                }
                set
                {
                    // Zero or less clears the range back to not found; a smaller positive value
                    // keeps Start and moves End, e.g. Start 3 with value 2 sets End to 4; a value
                    // not below Length changes nothing.
                    if (value <= 0)
                    {
                        this.IsFound = false;
                        this.Start = -1;
                        this.End = -1;
                    }
                    else
                    {
                        if (value < this.Length)
                        {
                            if (value == 1) this.End = this.Start;
                            else this.End = (this.Start + value) - 1;
                        }
                    }
                }
            }

            public bool IsValid(int listLength)
            {
                return ((this.Start > -1 && this.Start < listLength) && (this.End > -1 && this.End < listLength));
            }
        }
    }
