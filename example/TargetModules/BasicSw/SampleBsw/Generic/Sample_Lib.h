#ifndef SAMPLE_LIB_H
#define SAMPLE_LIB_H

typedef unsigned short uint16;

void SampleLib_Count(uint16 *counter);

#endif /* SAMPLE_LIB_H */
